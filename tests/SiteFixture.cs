/*
 * Start runs start.sh with fresh ports, a scratch directory and credentials in its environment,
 * then polls the logon page until the site answers. Stop ends the whole process group. AddUser
 * edits files under Scratch, so it needs Start to have run first.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using NUnit.Framework;

namespace tests.Site
{
	/// <summary>Starts the site with start.sh on free loopback ports for the tests of this namespace.</summary>
	[SetUpFixture]
	public class SiteFixture
	{
		public const string Admin = "admin@example.com", AdminPassword = "adminpass";
		public static string Scratch;
		Process server;

		static int FreePort()
		{
			TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
			listener.Start();
			// Binding to port 0 lets the OS pick an unused port; the listener is released so the
			// site can bind it.
			int port = ((IPEndPoint)listener.LocalEndpoint).Port;
			listener.Stop();
			return port;
		}

		/// <summary>Adds a row to the site's Users.config.</summary>
		public static void AddUser(string email, string password, string roles, string services)
		{
			string file = Scratch + "/www/Users.config";
			string row = string.Format("<User><UserEmail>{0}</UserEmail><UserPassword>{1}</UserPassword><Roles>{2}</Roles><Services>{3}</Services></User>",
				email, System.Web.Security.FormsAuthentication.HashPasswordForStoringInConfigFile(password, "SHA1"), roles, services);
			// The row goes just before the closing tag; if the file lacks "</Users>", it stays
			// unchanged.
			File.WriteAllText(file, File.ReadAllText(file).Replace("</Users>", row + "</Users>"));
		}

		[SetUp]
		public void Start()
		{
			Scratch = Helpers.TempDir();
			int port = FreePort();
			// setsid gives start.sh its own session and process group, which Stop signals through
			// the negative process id.
			ProcessStartInfo info = new ProcessStartInfo("setsid", Helpers.Root + "/start.sh");
			info.UseShellExecute = false;
			info.EnvironmentVariables["PORT"] = port.ToString();
			info.EnvironmentVariables["FASTCGI_PORT"] = FreePort().ToString();
			info.EnvironmentVariables["SCRATCH"] = Scratch;
			info.EnvironmentVariables["AUTHUSER"] = Admin;
			info.EnvironmentVariables["AUTHPASS"] = AdminPassword;
			info.EnvironmentVariables["ADMINUSER"] = "Administrator";
			info.EnvironmentVariables["ADMINPASS"] = "adminpw";
			info.EnvironmentVariables["FILTERING"] = "1";
			server = Process.Start(info);
			Browser.Base = "http://127.0.0.1:" + port + "/";
			// Polls about once a second for up to 120 tries; a WebException means the site is not
			// listening yet.
			for (int i = 0; i < 120; i++)
			{
				try
				{
					if (new Browser().Get("Logon.aspx").Page.Contains("btnSignOn"))
						return;
				}
				catch (WebException)
				{
				}
				Thread.Sleep(1000);
			}
			Assert.Fail("the site did not start");
		}

		[TearDown]
		public void Stop()
		{
			Helpers.Run("kill", "-s TERM -- -" + server.Id, null);
			server.WaitForExit();
		}
	}
}
