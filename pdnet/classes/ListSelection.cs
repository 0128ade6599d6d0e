using System;

namespace pd.net.classes
{
	//=======================================================
	/// <summary>
	/// The service selected in the list, kept in Session["__SelectedService"].
	/// </summary>
	//=======================================================
	[Serializable]
	public class ListSelection
	{
		public bool FilterIsOn = false;
		public int ListItem = 0;
		public bool ServiceStatus = false;
	}
}
