using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using pd.net.theme;

namespace pd.net
{
	/// <summary>
	/// Summary description for StartService.
	/// </summary>
	public class StartService : System.Web.UI.Page
	{
		/// <summary>
		/// Each field takes the markup control with the same ID, so renaming one without its tag
		/// leaves it null.
		/// </summary>
		protected pd.net.theme.Header cHeader;
		protected System.Web.UI.HtmlControls.HtmlHead Header1;
		protected pd.net.theme.Body cBody;
		protected pd.net.theme.StartService StartService1;
		protected pd.net.theme.theme_Trailer cTrailer;
		protected System.Web.UI.HtmlControls.HtmlForm frmCore;

		/// <summary>
		/// Nothing to do here; the theme controls render the page.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// The Load handler is wired before base.OnInit.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
