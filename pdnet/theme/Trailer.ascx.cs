/*
 * A user control with an empty load handler that only exposes the request's profile and
 * application instance cast to their concrete types.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

namespace pd.net.theme
{
	/// <summary>
	/// Summary description for theme_Trailer.
	/// </summary>
	public class theme_Trailer : System.Web.UI.UserControl
	{
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected new System.Web.Profile.DefaultProfile Profile
		{
			get{return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));}
		}
		protected new ASP.global_asax ApplicationInstance		{
			get{return ((ASP.global_asax)(this.Context.ApplicationInstance));}
		}
    }
}
