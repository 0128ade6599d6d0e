/*
 * Runs the installer library against a fresh copy of the site. It checks that install parameters
 * end up in web.config and Users.config, and that a missing parameter aborts the install without
 * changing either file. Each run uses its own temp copy, so the repository's files stay untouched.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using NUnit.Framework;

namespace tests
{
	[TestFixture]
	public class InstallTests
	{
		static int Install(string www, string args, out string output)
		{
			// The installutil tool treats each /KEY=VALUE argument as a parameter and the last
			// other argument as the assembly path.
			return Helpers.Run("mono", Path.Combine(Helpers.Root, "stubs/installutil/bin/installutil.exe") + " " + args + " " + www + "/bin/InstallerLibrary.dll", null, out output);
		}

		[Test]
		public void InstallFillsTheConfigurationAndRefusesAMissingParameter()
		{
			string www = Helpers.TempDir() + "/www", output;
			Helpers.Copy(Helpers.Root + "/pdnet", www);
			Assert.AreEqual(0, Install(www, "/AUTHUSER=boss@example.com /AUTHPASS=s3cret /ADMINUSER=Administrator /ADMINPASS=adminpw /FILTERING=1", out output), output);
			string web = File.ReadAllText(www + "/web.config"), users = File.ReadAllText(www + "/Users.config");
			StringAssert.Contains("userName=\"Administrator\" password=\"adminpw\"", web);
			StringAssert.Contains("<add key=\"Filtering\" value=\"enabled\"/>", web);
			// The stored password is the uppercase hex SHA-1 of its UTF-8 bytes, with the hyphens
			// from BitConverter removed.
			string hash = BitConverter.ToString(SHA1.Create().ComputeHash(Encoding.UTF8.GetBytes("s3cret"))).Replace("-", "");
			StringAssert.Contains("<UserEmail>boss@example.com</UserEmail>\n\t\t<UserPassword>" + hash + "</UserPassword>", users);

			string fresh = Helpers.TempDir() + "/www";
			Helpers.Copy(Helpers.Root + "/pdnet", fresh);
			Assert.AreNotEqual(0, Install(fresh, "/AUTHUSER=boss@example.com /AUTHPASS=s3cret /ADMINUSER=Administrator /FILTERING=1", out output));
			StringAssert.Contains("You must enter the system's administrator password!", output);
			// Both files must still read exactly as shipped, showing that the refused install
			// wrote nothing.
			Assert.AreEqual(File.ReadAllText(Helpers.Root + "/pdnet/web.config"), File.ReadAllText(fresh + "/web.config"));
			Assert.AreEqual(File.ReadAllText(Helpers.Root + "/pdnet/Users.config"), File.ReadAllText(fresh + "/Users.config"));
		}
	}
}
