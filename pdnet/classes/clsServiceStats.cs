using System;
using System.Data;

namespace pd.net.classes
{
	//=======================================================
	/// <summary>
	/// A snapshot of the services and their counts, cached as "ServiceStats".
	/// </summary>
	//=======================================================
	[Serializable]
	public class clsServiceStats
	{
		public DataTable Services = new DataTable("Services");
		public int FDServicesRunning = 0;
		public int FDServicesStopped = 0;
		public int ServiceRunning = 0;
		public int ServiceStopped = 0;

		/// <summary>
		/// An empty table with the schema of Services.
		/// </summary>
		public DataTable BlankServiceTable
		{
			get{return Services.Clone();}
		}
	}
}
