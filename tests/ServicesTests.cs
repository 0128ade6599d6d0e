/*
 * Calls Services directly, without the site, against a private copy of registry data holding five
 * services, two of them wrapped. It checks that RetrieveServiceStats' counts agree with its own
 * rows, and that start, stop and restart follow the services' state and return codes.
 */
using System;
using NUnit.Framework;
using pd.net.classes;

namespace tests
{
	[TestFixture]
	public class ServicesTests
	{
		[TestFixtureSetUp]
		public void CopyRegistry()
		{
			// Before the first registry access: the stand-in reads this process's own copy
			string dir = Helpers.TempDir() + "/registry";
			Helpers.Copy(Helpers.Root + "/stubs/registry", dir);
			// MONO_REGISTRY_PATH points this process's registry reads at the copied directory.
			Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", dir);
		}

		[Test]
		public void CountsMatchTheRowsAndStartStopFollowTheState()
		{
			Services svc = new Services();
			clsServiceStats stats = svc.RetrieveServiceStats();
			Assert.AreEqual(5, stats.Services.Rows.Count);
			// Each count must equal the rows selected by the boolean columns filled in the same
			// pass.
			Assert.AreEqual(stats.Services.Select("Running = true").Length, stats.ServiceRunning);
			Assert.AreEqual(stats.Services.Select("Running = false").Length, stats.ServiceStopped);
			Assert.AreEqual(stats.Services.Select("IsFireDaemon = true AND Running = true").Length, stats.FDServicesRunning);
			Assert.AreEqual(stats.Services.Select("IsFireDaemon = true AND Running = false").Length, stats.FDServicesStopped);
			Assert.AreEqual(2, stats.FDServicesRunning + stats.FDServicesStopped);

			// A Disabled start mode refuses the start, which StartService reports as false.
			Assert.IsFalse(svc.StartService("tlntsvr"), "a Disabled service");
			Assert.IsTrue(svc.StartService("w32time"));
			Assert.IsTrue(svc.ServiceStatus("w32time"));
			Assert.IsFalse(svc.StartService("w32time"), "already running");
			Assert.IsTrue(svc.StopService("w32time"));
			Assert.IsFalse(svc.ServiceStatus("w32time"));
			// RestartService stops first, and stopping a service that is already stopped fails, so
			// it returns false without starting it.
			Assert.IsFalse(svc.RestartService("w32time"), "a stopped service");

			// ProcessID is an int column, so the boxed value casts directly. A restart starts a
			// new process, which gives a different id.
			int pid = (int)svc.RetrieveServiceStats().Services.Select("ServiceName = 'spooler'")[0]["ProcessID"];
			Assert.IsTrue(svc.RestartService("spooler"));
			Assert.AreNotEqual(pid, (int)svc.RetrieveServiceStats().Services.Select("ServiceName = 'spooler'")[0]["ProcessID"]);
		}
	}
}
