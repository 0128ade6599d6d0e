/*
 * Three fixtures covering sign-in, the admin-only counts and the service list as it first appears.
 * Each test starts a fresh Browser session through SignIn, so per-session settings such as the
 * filter and the selected row begin anew. Assertions read the rendered page, its final Url and the
 * display names that Rows extracts.
 */
using System;
using NUnit.Framework;

namespace tests.Site
{
	[TestFixture]
	public class SignInTests
	{
		[Test]
		public void TheRightPasswordOpensTheServiceList()
		{
			Browser b = Browser.SignIn(SiteFixture.Admin, SiteFixture.AdminPassword);
			StringAssert.EndsWith("/Default.aspx", b.Url);
			CollectionAssert.Contains(b.Rows(), "FireDaemon Service:WebApp");
		}

		[Test]
		public void AWrongPasswordOrAnUnknownUserIsRefused()
		{
			Browser b = Browser.SignIn(SiteFixture.Admin, "wrong");
			StringAssert.Contains("Invalid Credentials", b.Page);
			// A refused sign-in stays on the logon page and shows the message.
			StringAssert.Contains("/Logon.aspx", b.Url);
			StringAssert.Contains("Invalid Credentials", Browser.SignIn("nobody@example.com", SiteFixture.AdminPassword).Page);
		}

		[Test]
		public void AnEmptyPasswordIsStoppedByItsValidator()
		{
			Browser b = Browser.SignIn(SiteFixture.Admin, "");
			StringAssert.Contains("Please enter your password.", b.Page);
			// The validator stops the post before credentials are checked, so no credential error
			// appears.
			StringAssert.DoesNotContain("Invalid Credentials", b.Page);
			StringAssert.Contains("/Logon.aspx", b.Url);
		}
	}

	[TestFixture]
	public class GlobalTests
	{
		[Test]
		public void OnlyTheAdminRoleSeesTheCounts()
		{
			SiteFixture.AddUser("plain@example.com", "plainpass", "User", "*");
			// A plain user's page leaves out the counts panel entirely; its id does not appear at
			// all.
			StringAssert.DoesNotContain("cBody_divServiceInfo", Browser.SignIn("plain@example.com", "plainpass").Page);
			StringAssert.Contains("<span id=\"cBody_FDServicesRunning\">", Browser.SignIn(SiteFixture.Admin, SiteFixture.AdminPassword).Page);
		}

		[Test]
		public void ANewSessionTakesTheFilteringSetting()
		{
			// The site is installed with FILTERING=1: the list starts with the wrapped services only
			Browser b = Browser.SignIn(SiteFixture.Admin, SiteFixture.AdminPassword);
			// The filter image without _off means the wrapped-only view is on; the image changes
			// to button_filter_off.gif once the filter is switched.
			StringAssert.Contains("ibtnFilter\" src=\"theme/images/button_filter.gif\"", b.Page);
			CollectionAssert.AreEqual(new string[] {"FireDaemon Service:Backup", "FireDaemon Service:WebApp"}, b.Rows());
		}
	}

	[TestFixture]
	public class ServiceListTests
	{
		[Test]
		public void AUserSeesOnlyTheServicesTheyMayUse()
		{
			// Services are granted as a space-separated list, and the page shows them by display
			// name in the list's order.
			SiteFixture.AddUser("two@example.com", "twopass", "User", "spooler fdwebapp");
			Browser b = Browser.SignIn("two@example.com", "twopass").Click("cBody$ibtnFilter");
			CollectionAssert.AreEqual(new string[] {"FireDaemon Service:WebApp", "Print Spooler"}, b.Rows());
		}

		[Test]
		public void SortingAColumnAgainReversesIt()
		{
			Browser b = Browser.SignIn(SiteFixture.Admin, SiteFixture.AdminPassword).Click("cBody$ibtnFilter");
			b.Event("cServiceList$gvSvcList", "Sort$StartName");
			// The first sort on StartName is ascending, with the dot-prefixed account first;
			// sorting the same column again reverses the order.
			CollectionAssert.AreEqual(new string[] {".\\backup", "LocalSystem", "LocalSystem", "LocalSystem", "NT AUTHORITY\\LocalService"}, Accounts(b));
			b.Event("cServiceList$gvSvcList", "Sort$StartName");
			CollectionAssert.AreEqual(new string[] {"NT AUTHORITY\\LocalService", "LocalSystem", "LocalSystem", "LocalSystem", ".\\backup"}, Accounts(b));
		}

		static string[] Accounts(Browser b)
		{
			System.Collections.Generic.List<string> accounts = new System.Collections.Generic.List<string>();
			// Takes the cell just before each View link, which holds the account column.
			foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(b.Page, @"<td>([^<]*)</td><td><a href=""javascript:__doPostBack\(&#39;cServiceList\$gvSvcList&#39;,&#39;View"))
				accounts.Add(m.Groups[1].Value);
			return accounts.ToArray();
		}

		[Test]
		public void SelectMarksTheRowAndTheStopStartButtonFollowsItsState()
		{
			Browser b = Browser.SignIn(SiteFixture.Admin, SiteFixture.AdminPassword).Click("cBody$ibtnFilter");
			// The Select argument is the service's row index in the list as shown.
			b.Event("cServiceList$gvSvcList", "Select$" + b.Rows().IndexOf("Telnet"));
			StringAssert.IsMatch(Selected("Telnet"), b.Page);
			// With a stopped service selected, the stop/start button shows the start image.
			StringAssert.Contains("ibtnSvcStopStart\" src=\"theme/images/button_start.gif\"", b.Page);
			StringAssert.Contains(" - Telnet</h1>", b.Page);
		}

		[Test]
		public void ViewOpensTheServiceAndTheListMarksIt()
		{
			Browser b = Browser.SignIn(SiteFixture.Admin, SiteFixture.AdminPassword).Click("cBody$ibtnFilter");
			b.Event("cServiceList$gvSvcList", "View$" + b.Rows().IndexOf("Print Spooler"));
			StringAssert.EndsWith("/ViewService.aspx", b.Url);
			StringAssert.Contains("ViewService1_txtServiceName\">spooler<", b.Page);
			StringAssert.IsMatch(Selected("Print Spooler"), b.Get("Default.aspx").Page);
			// Through a link: the service's row in the list as sorted now
			b.Event("cServiceList$gvSvcList", "Sort$DisplayName").Get("ViewService.aspx?ServiceName=w32time");
			StringAssert.IsMatch(Selected("Windows Time"), b.Get("Default.aspx").Page);
		}

		static string Selected(string displayName)
		{
			// Without single-line mode, .*? cannot cross a line break, so the name must sit on the
			// same line as the selected row's opening cell.
			return "<tr class=\"selected\"[^>]*>\\s*<td>.*?Select\\$\\d+&#39;\\)\">" + displayName + "<";
		}
	}
}
