/*
 * Application and session event handlers for the site. When a session starts, the "Filtering" app
 * setting is stored as a boolean in session state. On each request with a Forms-authenticated
 * user, the user's email is looked up in an XML users file, and the principal is replaced by one
 * carrying that user's roles. The Profile property gives typed access to the request's profile,
 * and the remaining handlers are empty.
 */
using System;
using System.Web;
using System.Web.Profile;
using System.Web.Security;
using System.Security.Principal;
using System.Configuration;
using System.Data;
using System.IO;

public class Global : System.Web.HttpApplication
{

    protected void Application_Start(Object sender, EventArgs e)
    {
        // Code that runs on application startup

    }

    protected void Session_Start(Object sender, EventArgs e)
    {
        string _filter = ConfigurationManager.AppSettings["Filtering"];

        bool useFilter = false;
        // Only the exact, case-sensitive value "enabled" turns filtering on; a missing setting
        // (null) leaves it false.
        if (_filter == "enabled")
        {
            useFilter = true;
        }

        HttpContext.Current.Session["__Filter"] = useFilter;
    }
    protected void Application_BeginRequest(Object sender, EventArgs e)
    {
    }

    protected void Application_EndRequest(Object sender, EventArgs e)
    {

    }
    protected void Application_AuthenticateRequest(Object src, EventArgs e)
    {

        if (HttpContext.Current.User != null)
        {
            if (HttpContext.Current.User.Identity.AuthenticationType == "Forms")
            {
                // Doubling single quotes keeps the name a valid DataTable.Select string literal,
                // so a'b becomes UserEmail='a''b'.
                string userFilter = "UserEmail='" + HttpContext.Current.User.Identity.Name.Replace("'", "''") + "'";
                string[] roles;
                DataSet source = new DataSet();
                string source_file = Server.MapPath("Users.config");
                // Server.MapPath resolves against the requested page's folder, so pages in a
                // subfolder fall back to the parent's Users.config.
                if (!File.Exists(source_file))
                {
                    if (File.Exists(Server.MapPath("../Users.config")))
                    {
                        source_file = Server.MapPath("../Users.config");
                    }
                    else
                    {
                        HttpContext.Current.User = null;
                        // Signed out, so the redirect reaches the logon page instead of this handler again.
                        FormsAuthentication.SignOut();
                        Response.Redirect("Default.aspx", true);
                    }
                }
                FileStream fileStream = new FileStream(source_file, FileMode.Open, FileAccess.Read);
                StreamReader reader = new StreamReader(fileStream);
                source.ReadXml(reader);
                fileStream.Close();
                // Only the first table in the XML is searched, and its rows need UserEmail and
                // Roles columns.
                DataTable table = source.Tables[0];
                DataRow[] foundRows = table.Select(userFilter);

                // With no matching row, the Forms principal is kept as it is, without roles.
                if (foundRows != null && foundRows.Length > 0)
                {
                    DataRow thisRow = foundRows[0];
                    FormsIdentity id = (FormsIdentity)(HttpContext.Current.User.Identity);
                    string rolesText = thisRow["Roles"].ToString();
                    char[] delimiterChars = { ' ' };
                    // Roles are separated by single spaces: "Admin Editor" gives two roles, while
                    // a double space adds an empty role.
                    roles = rolesText.Split(delimiterChars);
                    HttpContext.Current.User = new GenericPrincipal(id, roles);

                }
            }
        }
    }

    protected void Application_Error(Object sender, EventArgs e)
    {
    }

    protected void Session_End(Object sender, EventArgs e)
    {
    }
    protected void Application_End(Object sender, EventArgs e)
    {
    }

    protected DefaultProfile Profile
    {
        get
        {
            // The cast throws if the profile is not a DefaultProfile.
            return (DefaultProfile)Context.Profile;
        }
    }


}
