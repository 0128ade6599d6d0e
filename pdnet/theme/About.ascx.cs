using System;
using System.ComponentModel;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace pd.net.theme
{
	/// <summary>
	/// Summary description for About.
	/// </summary>
	public class About : pd.net.classes.PDUserControl
	{
    /// <summary>
    /// These image fields bind to controls of the same ID in the markup; renaming one breaks the
    /// binding.
    /// </summary>
    protected System.Web.UI.WebControls.Image imgTopLeft;
    protected System.Web.UI.WebControls.Image imgTopRight;
    protected System.Web.UI.WebControls.Image imgBodyGradient1;
    protected System.Web.UI.WebControls.Image Image1;
    protected System.Web.UI.WebControls.Image Image2;
    protected System.Web.UI.WebControls.Image Image3;
    protected System.Web.UI.WebControls.Image Image4;
    protected System.Web.UI.WebControls.Image Image5;
    protected System.Web.UI.WebControls.Image imgBodyGradient;
    protected System.Web.UI.WebControls.Image imgBottomLeft;
    protected System.Web.UI.WebControls.Image imgSpacer;
    protected System.Web.UI.WebControls.Image imgBottomRight;

	private void Page_Load(object sender, System.EventArgs e)
	{
	}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent must run before base.OnInit so Page_Load is wired up.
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
		/// <summary>
		/// Hides the base member with a typed view; the cast fails if the application class is not
		/// the generated global_asax.
		/// </summary>
		protected new ASP.global_asax ApplicationInstance
		{
			get{return ((ASP.global_asax)(this.Context.ApplicationInstance));}
		}
	}
}
