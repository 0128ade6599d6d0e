/*
 * Exercises the administration pages end to end through Browser. Each test signs in as the
 * fixture's admin, drives the user list and its Add, Edit and Delete forms with postbacks, then
 * checks the effect by signing in as the user concerned. Users reads account names from the user
 * list's rows. Command turns an account name into the row index that the grid's Edit or Delete
 * event needs, so both depend on the list's HTML and its row order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using NUnit.Framework;

namespace tests.Site
{
	[TestFixture]
	public class AdminTests
	{
		static Browser Admin()
		{
			return Browser.SignIn(SiteFixture.Admin, SiteFixture.AdminPassword).Get("Administrate/Default.aspx");
		}

		static List<string> Users(Browser b)
		{
			List<string> users = new List<string>();
			// Collects the text of the first cell of every row that opens with a plain td, which
			// in the user list is the email.
			foreach (Match m in Regex.Matches(b.Page, "<tr>\\s*<td>([^<]*)</td>"))
				users.Add(m.Groups[1].Value);
			return users;
		}

		/// <summary>Adds a user through the Add user page, with the services chosen.</summary>
		static Browser Add(string email, string password, params string[] services)
		{
			// Fields are name/value pairs. rbServices set to list limits the user to the services
			// added below, and each chosen service repeats the lbServices field, as a multi-select
			// list posts it.
			List<string> fields = new List<string>(new string[] {"cAddUser$txtUserEmail", email, "cAddUser$txtPassword", password,
				"cAddUser$cbUser", "on", "cAddUser$rbServices", "list", "cAddUser$btnAdd", "Save"});
			foreach (string service in services)
				fields.AddRange(new string[] {"cAddUser$lbServices", service});
			// The Add user button is posted first to reach the form, whose hidden fields the
			// second Post then carries over.
			return Admin().Post("cUserList$btnAddUser", "Add user").Post(fields.ToArray());
		}

		/// <summary>The user list's Edit or Delete command on a user.</summary>
		static Browser Command(string command, string email)
		{
			Browser b = Admin();
			// The grid's argument is the command, a dollar sign and the row index, so the user's
			// position in Users picks the row; the third row, for example, gives Edit$2.
			return b.Event("cUserList$gvSvcList", command + "$" + Users(b).IndexOf(email));
		}

		[Test]
		public void TheUserListShowsUsersConfigToAdminsOnly()
		{
			SiteFixture.AddUser("lister@example.com", "listerpass", "User", "*");
			CollectionAssert.IsSubsetOf(new string[] {SiteFixture.Admin, "lister@example.com"}, Users(Admin()));
			// A plain User asking for the admin page is sent to the sign-in page instead.
			StringAssert.Contains("/Logon.aspx", Browser.SignIn("lister@example.com", "listerpass").Get("Administrate/Default.aspx").Url);
		}

		[Test]
		public void AnAddedUserSignsInToTheirServices()
		{
			Browser b = Add("added@example.com", "addedpass", "spooler", "w32time");
			StringAssert.EndsWith("/Administrate/Default.aspx", b.Url);
			CollectionAssert.Contains(Users(b), "added@example.com");
			// The filter button turns off the wrapped-only view so that every service the user may
			// use is listed.
			b = Browser.SignIn("added@example.com", "addedpass").Click("cBody$ibtnFilter");
			CollectionAssert.AreEqual(new string[] {"Print Spooler", "Windows Time"}, b.Rows());
		}

		[Test]
		public void EditChangesServicesAndAPasswordOfMoreThanThreeCharacters()
		{
			Add("edited@example.com", "editedpass", "spooler");
			Browser b = Command("Edit", "edited@example.com");
			// The edit form preselects exactly the services stored for the user.
			CollectionAssert.AreEqual(new string[] {"spooler"}, Regex.Matches(b.Page, "<option selected=\"selected\" value=\"(\\w+)").Cast<Match>().Select(m => m.Groups[1].Value).ToArray());
			// rbServices set to * grants all services. The password is the last value so it can be
			// swapped below. Saving the three-character password succeeds, but the old password
			// still signs in afterwards.
			string[] fields = {"cEditUser$txtUserEmail", "edited@example.com", "cEditUser$cbUser", "on", "cEditUser$rbServices", "*", "cEditUser$btnAdd", "Save", "cEditUser$txtPassword", "abc"};
			StringAssert.Contains("divSuccess", b.Post(fields).Page);
			StringAssert.EndsWith("/Default.aspx", Browser.SignIn("edited@example.com", "editedpass").Url);

			fields[fields.Length - 1] = "changedpass";
			Command("Edit", "edited@example.com").Post(fields);
			StringAssert.Contains("Invalid Credentials", Browser.SignIn("edited@example.com", "editedpass").Page);
			// All five services are listed because the edit granted *.
			Assert.AreEqual(5, Browser.SignIn("edited@example.com", "changedpass").Click("cBody$ibtnFilter").Rows().Count);
		}

		[Test]
		public void ADeletedUserIsGoneAndCannotSignIn()
		{
			Add("deleted@example.com", "deletedpass", "spooler");
			Browser b = Command("Delete", "deleted@example.com");
			StringAssert.Contains("cDeleteUser_lblUserName\">deleted@example.com<", b.Page);
			StringAssert.Contains("divSuccess", b.Post("cDeleteUser$btnOk", "OK").Page);
			// The page reached through done=1 carries the user list, read again to confirm the row
			// is gone.
			CollectionAssert.DoesNotContain(Users(b.Get("DeleteUser.aspx?done=1")), "deleted@example.com");
			StringAssert.Contains("Invalid Credentials", Browser.SignIn("deleted@example.com", "deletedpass").Page);
		}
	}
}
