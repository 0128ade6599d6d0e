/*
 * Drives the service list and the service pages as signed-in users. Service state is read back
 * from the list's HTML: State parses a row's status image and process id, so a running service
 * reads as Running followed by its id and a stopped one as just Stopped. Start, stop and restart
 * pass through a wait page, and Act follows it with now=1 to get the outcome. The tests change
 * shared service state, so several compare before and after instead of fixed values.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading;
using NUnit.Framework;

namespace tests.Site
{
	[TestFixture]
	public class ServiceTests
	{
		static Browser Admin()
		{
			return Browser.SignIn(SiteFixture.Admin, SiteFixture.AdminPassword);
		}

		/// <summary>State and process id of a service as the list shows them.</summary>
		static string State(Browser b, string displayName)
		{
			// Matches the row's cells in order: the name link, the status image whose alt text is
			// the state, a one-word column, then the process id, which may be empty.
			Match m = Regex.Match(b.Page, ">" + Regex.Escape(displayName) + "</a></td><td><img [^>]*alt=\"(\\w+)\" /></td><td>\\w+</td><td>(\\d*)</td>");
			Assert.IsTrue(m.Success, displayName + " is not listed");
			// Running with id 1234, for example, gives Running 1234; an empty id leaves just the
			// state.
			return m.Groups[1].Value + (m.Groups[2].Value == "" ? "" : " " + m.Groups[2].Value);
		}

		/// <summary>Views a service, presses one of Body's buttons and goes on from the wait panel.</summary>
		static Browser Act(Browser b, string service, string button, string page)
		{
			// Click posts from the same Browser, whose Url and Page then hold the wait page
			// checked below.
			b.Get("ViewService.aspx?ServiceName=" + service).Click("cBody$" + button);
			StringAssert.EndsWith("/" + page, b.Url);
			StringAssert.Contains("divWait", b.Page);
			// Requests the action page again with now=1, which returns the outcome instead of the
			// wait panel.
			return b.Get(page + "?now=1");
		}

		[Test]
		public void ViewShowsAServiceAndSavesItsParameters()
		{
			Browser b = Admin().Get("ViewService.aspx?ServiceName=fdbackup");
			StringAssert.Contains("ViewService1_txtDisplayName\">FireDaemon Service:Backup<", b.Page);
			StringAssert.IsMatch("ViewService1_txtState\">(Running|Stopped)<", b.Page);
			StringAssert.Contains("value=\"-target D:\\backup\"", b.Page);
			b.Post("ViewService1$tbxServiceParams", "-target E:\\", "ViewService1$btnServiceParamsUpdate", "Update");
			StringAssert.Contains("Parameters updated", b.Page);
			// The registry is stored as files under the fixture's scratch directory, in lowercase
			// key folders.
			string file = SiteFixture.Scratch + "/registry/LocalMachine/system/currentcontrolset/services/fdbackup/parameters/values.xml";
			// The value may be written a little later, so this polls up to 20 times at 500 ms,
			// about ten seconds in all.
			for (int i = 0; i < 20 && !File.ReadAllText(file).Contains("-target E:\\"); i++)
				Thread.Sleep(500);
			StringAssert.Contains(">-target E:\\<", File.ReadAllText(file));

			// A service whose process ends by itself shows as stopped once Reload refreshes the cached stats
			b.Get("ViewService.aspx?ServiceName=fdwebapp");
			// Kills the service's process directly, outside the site, using the id its page shows.
			System.Diagnostics.Process.GetProcessById(int.Parse(Regex.Match(b.Page, "Process ID: (\\d+)").Groups[1].Value)).Kill();
			// Without a service name the page shows the last service viewed, taken from the cached
			// stats, which still say Running.
			StringAssert.Contains("ViewService1_txtState\">Running<", b.Get("ViewService.aspx").Page);
			b.Event("ViewService1$lbReloadCache", "");
			StringAssert.Contains("ViewService1_txtState\">Stopped<", b.Get("ViewService.aspx").Page);

			SiteFixture.AddUser("viewer@example.com", "viewerpass", "User", "spooler");
			// A user who may not use that service is sent back to the service list.
			StringAssert.EndsWith("/Default.aspx", Browser.SignIn("viewer@example.com", "viewerpass").Get("ViewService.aspx?ServiceName=fdbackup").Url);
		}

		[Test]
		public void StartRunsAStoppedServiceAndFailsForADisabledOne()
		{
			// Turning the filter off first lists services outside the wrapped set.
			Browser b = Act(Admin().Click("cBody$ibtnFilter"), "w32time", "ibtnSvcStopStart", "StartService.aspx");
			StringAssert.Contains("divSuccess", b.Page);
			StringAssert.IsMatch("^Running \\d+$", State(b.Get("Default.aspx"), "Windows Time"));
			// tlntsvr is disabled, so starting it shows the failure panel.
			StringAssert.Contains("divFailure", Act(b, "tlntsvr", "ibtnSvcStopStart", "StartService.aspx").Page);
			// done=1 on an action page leads back to the service view.
			StringAssert.EndsWith("/ViewService.aspx", b.Get("StartService.aspx?done=1").Url);
		}

		[Test]
		public void StopEndsARunningService()
		{
			Browser b = Act(Admin().Click("cBody$ibtnFilter"), "spooler", "ibtnSvcStopStart", "StopService.aspx");
			StringAssert.Contains("divSuccess", b.Page);
			Assert.AreEqual("Stopped", State(b.Get("Default.aspx"), "Print Spooler"));
		}

		[Test]
		public void RestartGivesARunningServiceANewProcess()
		{
			Browser b = Admin();
			// State includes the process id, so a restart that starts a new process changes the
			// string.
			string before = State(b, "FireDaemon Service:WebApp");
			StringAssert.Contains("divSuccess", Act(b, "fdwebapp", "ibtnSvcRestart", "RestartService.aspx").Page);
			string after = State(b.Get("Default.aspx"), "FireDaemon Service:WebApp");
			StringAssert.StartsWith("Running ", after);
			Assert.AreNotEqual(before, after);
		}

		[Test]
		public void StartAllAndStopAllActOnTheUsersWrappedServices()
		{
			Browser admin = Admin().Click("cBody$ibtnFilter");
			// The plain services must come through StopAll and StartAll unchanged, which the last
			// assert checks.
			string plain = State(admin, "Print Spooler") + State(admin, "Windows Time");
			admin.Click("cBody$ibtnSvcStopAll");
			Assert.AreEqual("Stopped", State(admin, "FireDaemon Service:Backup"));
			Assert.AreEqual("Stopped", State(admin, "FireDaemon Service:WebApp"));

			SiteFixture.AddUser("backup@example.com", "backuppass", "User", "fdbackup");
			// For this user StartAll starts only the one wrapped service they may use, so WebApp
			// stays stopped.
			Browser.SignIn("backup@example.com", "backuppass").Click("cBody$ibtnSvcStartAll");
			admin.Get("Default.aspx");
			StringAssert.StartsWith("Running", State(admin, "FireDaemon Service:Backup"));
			Assert.AreEqual("Stopped", State(admin, "FireDaemon Service:WebApp"));

			admin.Click("cBody$ibtnSvcStartAll");
			StringAssert.StartsWith("Running", State(admin, "FireDaemon Service:WebApp"));
			Assert.AreEqual(plain, State(admin, "Print Spooler") + State(admin, "Windows Time"));
		}

		[Test]
		public void FilterTurnsTheWrappedOnlyListOnAndOff()
		{
			Browser b = Admin();
			// The site is installed with filtering on, so the list starts with the two wrapped
			// services. Turning the filter off shows all five and swaps the button image.
			Assert.AreEqual(2, b.Rows().Count);
			Assert.AreEqual(5, b.Click("cBody$ibtnFilter").Rows().Count);
			StringAssert.Contains("button_filter_off.gif", b.Page);
			Assert.AreEqual(2, b.Click("cBody$ibtnFilter").Rows().Count);
		}

		[Test]
		public void LogOffSignsOut()
		{
			Browser b = Admin().Click("cBody$ibtnLogOff");
			StringAssert.Contains("/Logon.aspx", b.Get("Default.aspx").Url);
		}

		[Test]
		public void AboutOpensTheAboutPage()
		{
			Browser b = Admin().Click("cBody$ibtnAbout");
			StringAssert.EndsWith("/About.aspx", b.Url);
			StringAssert.Contains("<h2>About</h2>", b.Page);
		}

		[Test]
		public void RdpOpensTheRemoteDesktopPage()
		{
			Browser b = Admin().Click("cBody$ibtnRDP");
			StringAssert.EndsWith("/TSWeb/default.htm", b.Url);
			StringAssert.Contains("Remote Desktop Web Connection", b.Page);
		}
	}
}
