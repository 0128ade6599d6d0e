/*
 * Keeps one browser session: the cookie container persists across requests, and Page and Url hold
 * the last response, so every Post builds on the form currently in Page. Calls chain because each
 * method returns the same instance. SignIn, Click and Event all go through Post, which ends in
 * Send. Base must be set before Get is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace tests
{
	/// <summary>Drives the site as a browser does: cookies, hidden fields, postbacks.</summary>
	public class Browser
	{
		/// <summary>
		/// The site's root address; Get resolves relative paths against it.
		/// </summary>
		public static string Base;
		readonly CookieContainer cookies = new CookieContainer();
		public string Page = "", Url = "";

		public static Browser SignIn(string user, string password)
		{
			return new Browser().Get("/Logon.aspx").Post("txtEmail", user, "txtPassword", password, "btnSignOn", "Sign On");
		}

		public Browser Get(string path)
		{
			return Send(new Uri(new Uri(Base), path), null);
		}

		/// <summary>Posts the page's form: its hidden fields, then the name/value pairs given.</summary>
		public Browser Post(params string[] fields)
		{
			StringBuilder body = new StringBuilder();
			// Hidden fields such as the view state are resent HTML-decoded, unless a given field
			// has the same name, as __EVENTTARGET does in Event. The pattern only matches
			// attributes in exactly this order.
			foreach (Match m in Regex.Matches(Page, "<input type=\"hidden\" name=\"([^\"]*)\" id=\"[^\"]*\" value=\"([^\"]*)\""))
				if (Array.IndexOf(fields, m.Groups[1].Value) < 0)
					Add(body, m.Groups[1].Value, HttpUtility.HtmlDecode(m.Groups[2].Value));
			for (int i = 0; i < fields.Length; i += 2)
				Add(body, fields[i], fields[i + 1]);
			// The form's action is relative, so it is resolved against the current Url rather than
			// Base.
			string action = HttpUtility.HtmlDecode(Regex.Match(Page, "<form [^>]*action=\"([^\"]*)\"").Groups[1].Value);
			return Send(new Uri(new Uri(Url), action), body.ToString());
		}

		/// <summary>An ImageButton's click.</summary>
		public Browser Click(string name)
		{
			// An image button posts its click coordinates as name.x and name.y; any values will
			// do.
			return Post(name + ".x", "1", name + ".y", "1");
		}

		/// <summary>A __doPostBack link.</summary>
		public Browser Event(string target, string argument)
		{
			return Post("__EVENTTARGET", target, "__EVENTARGUMENT", argument);
		}

		/// <summary>The display names the service list shows, in its order.</summary>
		public List<string> Rows()
		{
			List<string> rows = new List<string>();
			// Each display name is the text of a Select postback link whose quote is HTML-encoded
			// as &#39;.
			foreach (Match m in Regex.Matches(Page, @"Select\$\d+&#39;\)"">([^<]*)</a>"))
				rows.Add(m.Groups[1].Value);
			return rows;
		}

		static void Add(StringBuilder body, string name, string value)
		{
			// Pairs are URL-encoded and joined with &, as a form post sends them.
			body.Append(body.Length == 0 ? "" : "&").Append(HttpUtility.UrlEncode(name)).Append('=').Append(HttpUtility.UrlEncode(value));
		}

		Browser Send(Uri uri, string body)
		{
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
			request.CookieContainer = cookies;
			request.Timeout = 120000;
			if (body != null)
			{
				request.Method = "POST";
				request.ContentType = "application/x-www-form-urlencoded";
				byte[] data = Encoding.UTF8.GetBytes(body);
				using (Stream s = request.GetRequestStream())
					s.Write(data, 0, data.Length);
			}
			HttpWebResponse response;
			try
			{
				response = (HttpWebResponse)request.GetResponse();
			}
			catch (WebException e)
			{
				// An error status such as 500 still has a page to read; only failures with no
				// response are rethrown.
				if (e.Response == null)
					throw;
				response = (HttpWebResponse)e.Response;
			}
			using (response)
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				Page = reader.ReadToEnd();
				// ResponseUri is the final address after any redirects, which the tests check to
				// see where they landed.
				Url = response.ResponseUri.ToString();
			}
			return this;
		}
	}
}
