/*
 * Signs a user on by checking the typed email and password against rows read from an XML users
 * file mapped relative to the page. Page_Load also runs the sign-on handler when a postback
 * carries bPostback set to "true", so a sign-on can start without the button being clicked. On a
 * match, the row's Services value goes into session both as text and as an array, and forms
 * authentication redirects the user onward. Otherwise lblMsg shows the same failure message
 * whether the email or the password was wrong.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.Security;
using System.IO;
using pd.net.classes;

namespace pd.net 
{
	/// <summary>
	/// Summary description for Logon.
	/// </summary>
	public class Logon : PDPageBase
	{
		protected System.Web.UI.HtmlControls.HtmlHead Header1;
		protected System.Web.UI.WebControls.Image imgLoginTop;
		protected System.Web.UI.WebControls.ValidationSummary ValidationSummary1;
		protected System.Web.UI.WebControls.Label lblMsg;
		protected System.Web.UI.WebControls.TextBox txtEmail;
		protected System.Web.UI.WebControls.RequiredFieldValidator valUser;
		protected System.Web.UI.WebControls.TextBox txtPassword;
		protected System.Web.UI.WebControls.RequiredFieldValidator valPassword;
		protected System.Web.UI.WebControls.CheckBox cbPersist;
		protected System.Web.UI.HtmlControls.HtmlInputHidden bPostback;
		protected System.Web.UI.WebControls.Button btnSignOn;
		protected System.Web.UI.WebControls.Image loginBottom;

		protected System.Web.UI.HtmlControls.HtmlForm Form1;

		#region Session/App Wrappers
		protected System.Web.Profile.DefaultProfile Profile
		{
			get{return (System.Web.Profile.DefaultProfile)Context.Profile;}
		}
		protected ASP.global_asax ApplicationInstance
		{
			get{return (ASP.global_asax)Context.ApplicationInstance;}
		}
		#endregion

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Validate has to run before the handler reads Page.IsValid, because at Load the
			// validators have not yet been run for this postback.
			if (Page.IsPostBack && bPostback.Value=="true") 
			{
				Page.Validate();
				btnSignOn_Click(sender,e);
			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{   
			this.btnSignOn.Click += new System.EventHandler(this.btnSignOn_Click);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		private void btnSignOn_Click(object sender, System.EventArgs e)
		{
			if(Page.IsValid)
			{
				#region let's query the user.config file for user id and password

				// Single quotes are doubled so the email stays inside the quoted Select filter,
				// e.g. o'neil@x becomes UserEmail='o''neil@x'.
				string sqlUserFilter = "UserEmail='" + txtEmail.Text.Replace("'", "''") + "'";

				System.Data.DataSet ds = new DataSet();
				FileStream fileStream = new FileStream(Server.MapPath("Users.config"), FileMode.Open, FileAccess.Read);
				StreamReader streamReader = new StreamReader(fileStream);

				ds.ReadXml(streamReader);
				fileStream.Close();

				// Only the first table read from the file is searched, so the user rows must be
				// the first element set in it.
				System.Data.DataTable table = ds.Tables[0];

				System.Data.DataRow [] foundRows = table.Select(sqlUserFilter);

				if(foundRows !=null && foundRows.Length>0)
				{
					// The stored UserPassword is compared case-sensitively with this SHA1 hex hash
					// of the typed password, so stored hashes must be written in the same letter
					// case this call produces.
					string strUserPwd = FormsAuthentication.HashPasswordForStoringInConfigFile (txtPassword.Text,"sha1");
					bool bFound = false;
					foreach(System.Data.DataRow dr in foundRows)
					{
						if(String.Compare(strUserPwd, dr["UserPassword"].ToString())==0) 
						{
							// A Services value of "web ftp" gives {"web","ftp"}; a value with no
							// space becomes a one-element array.
							Session.Add("ServicesText",dr["Services"].ToString());
							if(dr["Services"].ToString().IndexOf(' ')!=-1)
								Session.Add("Services", dr["Services"].ToString().Split(' '));
							else
								Session.Add("Services", new String[]{dr["Services"].ToString()});
							// Issues the auth cookie, which is persistent when cbPersist is
							// checked, then redirects; break stops at the first matching row.
							FormsAuthentication.RedirectFromLoginPage(txtEmail.Text,cbPersist.Checked);
							bFound = true;
							break;
						}
					}//end foreach
					if(!bFound)
						lblMsg.Text = "Invalid Credentials: Please try again.";
				}//end if check for not null and greater than zero
				else
				{
					lblMsg.Text = "Invalid Credentials: Please try again.";
				}
				#endregion
			}//Page is Valid
		}//end button Click
	}//end class
}//end name space
