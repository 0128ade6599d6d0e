/*
 * Restarts the service named in Session["__ServiceName"] in steps selected by the query string. A
 * request without "now" only shows the wait panel. A request with "now" performs the restart and
 * shows success or failure. On success it replaces the cached statistics and marks the session's
 * selected service as running. A request with "done" redirects to ViewService.aspx.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using pd.net.classes;

namespace pd.net.theme
{
	public class RestartService : PDUserControl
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

	private void Page_Load(object sender, System.EventArgs e)
	{
		// Checked first, so "done" wins even if "now" is also present.
		if (Request.QueryString["done"] != null)
			Response.Redirect("ViewService.aspx", true);

		if (Request.QueryString["now"] == null)
		{
			divWait.Visible = true;
			divSuccess.Visible = false;
			divFailure.Visible = false;
		}
		else
		{
			Services clsSvc = new Services();
			divWait.Visible = false;
			// Throws if "__ServiceName" is missing from the session.
			if (clsSvc.RestartService(Session["__ServiceName"].ToString()))
			{
				divSuccess.Visible = true;
				divFailure.Visible = false;
				clsServiceStats clsServiceStats = clsSvc.RetrieveServiceStats();
				// Replacing the cache entry makes Body show the new state at once instead of after
				// the two-minute expiry.
				System.Web.HttpContext.Current.Cache.Remove("ServiceStats");
				System.Web.HttpContext.Current.Cache.Insert("ServiceStats",clsServiceStats,null,DateTime.Now.AddMinutes(2),System.Web.Caching.Cache.NoSlidingExpiration);

				// Assumes a selection exists; marking it running makes Body offer restart and
				// stop.
				ListSelection clsListSelection = (ListSelection)Session["__SelectedService"];
				Session.Remove("__SelectedService");
				clsListSelection.ServiceStatus = true;  // now running
				Session["__SelectedService"] = clsListSelection;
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
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		protected new System.Web.Profile.DefaultProfile Profile
		{
			get{return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));}
		}
		protected new ASP.global_asax ApplicationInstance
		{
			get{return ((ASP.global_asax)(this.Context.ApplicationInstance));}
		}
	}
}
