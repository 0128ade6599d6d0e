using System;
using System.Data;
using System.Management;

namespace pd.net.classes
{
	//=======================================================
	/// <summary>
	/// The Windows services, through WMI's Win32_Service.
	/// </summary>
	//=======================================================
	public class Services
	{
		//=======================================================
		/// <summary>
		/// One row per service with its state, and the running and stopped counts.
		/// </summary>
		//=======================================================
		public clsServiceStats RetrieveServiceStats()
		{
			clsServiceStats stats = new clsServiceStats();
			DataTable table = stats.Services;
			table.Columns.Add("ServiceName");
			table.Columns.Add("DisplayName");
			table.Columns.Add("Description");
			table.Columns.Add("State");
			table.Columns.Add("StartMode");
			table.Columns.Add("StartName");
			table.Columns.Add("ProcessID", typeof(int));
			table.Columns.Add("PathName");
			table.Columns.Add("Running", typeof(bool));
			table.Columns.Add("IsFireDaemon", typeof(bool));

			foreach (ManagementObject mo in new ManagementClass("Win32_Service").GetInstances())
			{
				bool bRunning = Convert.ToString(mo["State"]) == "Running";
				// The same path test as the list's service image
				bool bFireDaemon = Convert.ToString(mo["PathName"]).IndexOf("FireDaemon.exe") != -1;
				table.Rows.Add(new object[] {
					Convert.ToString(mo["Name"]), Convert.ToString(mo["DisplayName"]),
					Convert.ToString(mo["Description"]), Convert.ToString(mo["State"]),
					Convert.ToString(mo["StartMode"]), Convert.ToString(mo["StartName"]),
					Convert.ToInt32(mo["ProcessId"]), Convert.ToString(mo["PathName"]),
					bRunning, bFireDaemon});

				if (bRunning)
				{
					stats.ServiceRunning++;
					if (bFireDaemon)
						stats.FDServicesRunning++;
				}
				else
				{
					stats.ServiceStopped++;
					if (bFireDaemon)
						stats.FDServicesStopped++;
				}
			}
			return stats;
		}

		//=======================================================
		/// <summary>
		/// The name and display name of every service.
		/// </summary>
		//=======================================================
		public DataTable GetServiceList()
		{
			DataTable table = new DataTable("Services");
			table.Columns.Add("ServiceName");
			table.Columns.Add("DisplayName");
			foreach (ManagementObject mo in new ManagementClass("Win32_Service").GetInstances())
				table.Rows.Add(new object[] {Convert.ToString(mo["Name"]), Convert.ToString(mo["DisplayName"])});
			return table;
		}

		/// <summary>
		/// True when the service is running.
		/// </summary>
		public bool ServiceStatus(string sServiceName)
		{
			return Convert.ToString(GetService(sServiceName)["State"]) == "Running";
		}

		public bool StartService(string sServiceName)
		{
			return Convert.ToInt32(GetService(sServiceName).InvokeMethod("StartService", null)) == 0;
		}

		public bool StopService(string sServiceName)
		{
			return Convert.ToInt32(GetService(sServiceName).InvokeMethod("StopService", null)) == 0;
		}

		public bool RestartService(string sServiceName)
		{
			if (!StopService(sServiceName))
				return false;
			// A stop request returns before the service has stopped: wait for it, 30 seconds at most
			for (int i = 0; i < 30 && ServiceStatus(sServiceName); i++)
				System.Threading.Thread.Sleep(1000);
			return StartService(sServiceName);
		}

		private ManagementObject GetService(string sServiceName)
		{
			return new ManagementObject("Win32_Service.Name='" + sServiceName + "'");
		}
	}
}
