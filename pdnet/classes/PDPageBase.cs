using System;

namespace pd.net.classes
{
	//=======================================================
	/// <summary>
	/// Base class of the panel's pages.
	/// </summary>
	//=======================================================
	public class PDPageBase : System.Web.UI.Page
	{
	}
}
