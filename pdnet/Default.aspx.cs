using System;
using pd.net.classes;
using System.Web.Security;

namespace pd.net 
{
	/// <summary>
	/// Summary description for _default.
	/// </summary>
	public class _default : PDPageBase
	{
		protected System.Web.UI.WebControls.PlaceHolder PlaceHolder1;
		/// <summary>
		/// Each field is bound by ID to a control in the markup, so a field and its tag must be
		/// renamed together.
		/// </summary>
		protected pd.net.theme.Header cHeader;
		protected System.Web.UI.HtmlControls.HtmlHead Header1;
		protected pd.net.theme.Body cBody;
		protected pd.net.theme.ServiceList cServiceList;
		protected pd.net.theme.theme_Trailer cTrailer;
		protected System.Web.UI.HtmlControls.HtmlForm frmCore;

		private void Page_Load(object sender, System.EventArgs e)
		{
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
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSignout_Click(object sender, System.EventArgs e)
		{
			// SignOut only removes the forms-authentication cookie; the rest of this request still
			// sees the signed-in user.
			FormsAuthentication.SignOut();
			Response.Write("Logged Out - cookie deleted");
		}
	}//end class
}//end namespace
