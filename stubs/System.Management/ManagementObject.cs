// Stand-in for Windows' System.Management (WMI), which Mono does not implement on Linux: only the
// members pd.net.classes.Services calls, for the class Win32_Service. The services are read from
// the registry where Windows keeps them (HKLM\SYSTEM\CurrentControlSet\Services\<name>); starting
// one runs a placeholder process, whose id is the service's ProcessId, until it is stopped or this
// process ends. Auto services start when the stand-in first loads, as at boot.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Microsoft.Win32;

namespace System.Management
{
	public class ManagementObject
	{
		protected const string ServicesKey = @"SYSTEM\CurrentControlSet\Services";
		static readonly string[] StartModes = {"Boot", "System", "Auto", "Manual", "Disabled"};
		static readonly Dictionary<string, Process> running = new Dictionary<string, Process>();
		protected readonly string name;

		static ManagementObject()
		{
			foreach (ManagementObject service in new ManagementClass("Win32_Service").GetInstances())
				if (service["StartMode"].ToString() == "Auto")
					service.InvokeMethod("StartService", null);
		}

		/// <summary>A path of the form Win32_Service.Name='name'.</summary>
		public ManagementObject(string path)
		{
			name = path.Substring(path.IndexOf('\'') + 1).TrimEnd('\'');
		}

		public object this[string property]
		{
			get
			{
				RegistryKey key = Registry.LocalMachine.OpenSubKey(ServicesKey + @"\" + name);
				Process process = Placeholder();
				switch (property)
				{
					case "Name": return name;
					case "State": return process == null ? "Stopped" : "Running";
					case "ProcessId": return process == null ? 0u : (uint)process.Id;
					case "StartMode": return StartModes[(int)key.GetValue("Start", 3)];
					case "PathName": return key.GetValue("ImagePath");
					case "StartName": return key.GetValue("ObjectName");
					default: return key.GetValue(property);
				}
			}
		}

		/// <summary>StartService and StopService, with Win32_Service's return codes.</summary>
		public object InvokeMethod(string methodName, object[] args)
		{
			lock (running)
			{
				Process process = Placeholder();
				if (methodName == "StopService")
				{
					if (process == null)
						return 5u;	// not active
					process.Kill();
					process.WaitForExit();
					running.Remove(name);
					return 0u;
				}
				if (process != null)
					return 10u;		// already running
				if (this["StartMode"].ToString() == "Disabled")
					return 14u;		// disabled
				ProcessStartInfo info = new ProcessStartInfo("tail", "--pid=" + Process.GetCurrentProcess().Id + " -f /dev/null");
				info.UseShellExecute = false;
				running[name] = Process.Start(info);
				return 0u;
			}
		}

		Process Placeholder()
		{
			lock (running)
			{
				Process process;
				if (running.TryGetValue(name, out process) && process.HasExited)
				{
					running.Remove(name);
					process = null;
				}
				return process;
			}
		}
	}

	public class ManagementClass : ManagementObject
	{
		public ManagementClass(string path) : base(path)
		{
		}

		/// <summary>Every service.</summary>
		public ManagementObjectCollection GetInstances()
		{
			ManagementObjectCollection services = new ManagementObjectCollection();
			foreach (string sName in Registry.LocalMachine.OpenSubKey(ServicesKey).GetSubKeyNames())
				services.items.Add(new ManagementObject(sName));
			return services;
		}
	}

	public class ManagementObjectCollection : IEnumerable
	{
		internal readonly List<ManagementObject> items = new List<ManagementObject>();

		public IEnumerator GetEnumerator()
		{
			return items.GetEnumerator();
		}
	}
}
