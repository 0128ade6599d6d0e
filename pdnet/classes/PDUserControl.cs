using System;

namespace pd.net.classes
{
	//=======================================================
	/// <summary>
	/// Base class of the theme's user controls.
	/// </summary>
	//=======================================================
	public class PDUserControl : System.Web.UI.UserControl
	{
		/// <summary>
		/// The URL of a theme image.
		/// </summary>
		protected string GetImageUrl(string sImage)
		{
			return "~/theme/images/" + sImage;
		}

		/// <summary>
		/// Sends the user to the service list.
		/// </summary>
		protected void RedirectToClientDefaultPage()
		{
			Response.Redirect("~/Default.aspx", true);
		}
	}
}
