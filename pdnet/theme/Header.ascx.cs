using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;

namespace pd.net.theme
{
	/// <summary>
	/// Summary description for Header.
	/// </summary>
	public class Header : System.Web.UI.UserControl
	{
    protected System.Web.UI.HtmlControls.HtmlGenericControl cTitle;

		private void Page_Load(object sender, System.EventArgs e)
		{
			// ServicesText is set at sign-in; its absence means the session expired, so the auth
			// cookie is dropped and the same path is reloaded to force a fresh login.
			if(Session["ServicesText"]==null)
			{
				FormsAuthentication.SignOut();
				Response.Redirect(System.Web.HttpContext.Current.Request.Path, true);
			}
			// The title names the selected service when there is one, otherwise the product name
			// alone.
			if(Session["__ServiceFriendlyName"]!=null)
			{
				cTitle.InnerText = "PanelDaemon - " + Session["__ServiceFriendlyName"].ToString();
			}
			else
			{
                cTitle.InnerText = "PanelDaemon";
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
		protected new ASP.global_asax ApplicationInstance		{
			get{return ((ASP.global_asax)(this.Context.ApplicationInstance));}
		}
		/// <summary>
		/// Set-only; a later assignment overrides the title chosen in Page_Load.
		/// </summary>
		public string pageTitle
		{
			set{cTitle.InnerText = value;}
		}
  }
}
