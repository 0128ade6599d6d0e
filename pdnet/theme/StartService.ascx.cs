/*
 * Starts the service named in session "__ServiceName" across two requests. Without "now" in the
 * query string only the waiting panel shows; with "now" the start runs and the success or failure
 * panel shows. On success it refreshes the shared "ServiceStats" cache entry for another two
 * minutes and marks the stored selection as running, so other views read the new state.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;

namespace pd.net.theme
{
	public class StartService : pd.net.classes.PDUserControl
	{
		protected System.Web.UI.WebControls.Image imgTopLeft;
		protected System.Web.UI.WebControls.Image imgTopRight;
		protected System.Web.UI.WebControls.Image imgBodyGradient;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divWait;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divSuccess;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divFailure;
		protected System.Web.UI.WebControls.Image imgBottomLeft;
		protected System.Web.UI.WebControls.Image imgSpacer;
		protected System.Web.UI.WebControls.Image imgBottomRight;
		new protected System.Web.Profile.DefaultProfile Profile
		{
			get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
		}
		new protected ASP.global_asax ApplicationInstance
		{
			get { return (ASP.global_asax)this.Context.ApplicationInstance; }
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
			// A "done" request goes straight to ViewService.aspx, and because true ends the
			// request, nothing below runs.
			if (Request.QueryString["done"] != null)
			{
				Response.Redirect("ViewService.aspx", true);
			}

			if (Request.QueryString["now"] == null)
			{
				divWait.Visible = true;
				divSuccess.Visible = false;
				divFailure.Visible = false;
			}
			else
			{
				classes.Services clsSvc = new classes.Services();
				divWait.Visible = false;
				// __ServiceName must be in session, or ToString throws here.
				if (clsSvc.StartService(Session["__ServiceName"].ToString()))
				{
					divSuccess.Visible = true;
					divFailure.Visible = false;
					classes.clsServiceStats clsSvcstat = clsSvc.RetrieveServiceStats();
					HttpContext.Current.Cache.Remove("ServiceStats");
					HttpContext.Current.Cache.Insert("ServiceStats", clsSvcstat, null, DateTime.Now.AddMinutes(2), Cache.NoSlidingExpiration);
					// __SelectedService must also be in session, since its ServiceStatus is set
					// with no null check.
					classes.ListSelection objSelection = (classes.ListSelection)Session["__SelectedService"];
					objSelection.ServiceStatus = true;
					Session["__SelectedService"] = objSelection;

				}
				else
				{
					divSuccess.Visible = false;
					divFailure.Visible = true;
				}
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
