using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace pd.net.Administrate.theme
{
    public partial class DeleteUser : pd.net.classes.PDUserControl
    {

        //===============================
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        //===============================
        private void Page_Load(object sender, System.EventArgs e)
        {
            // A "done" query value means the work is finished. Redirect with true ends the
            // response, so nothing below runs.
            if (Request.QueryString["done"] != null)
                Response.Redirect("Default.aspx", true);

            // Every load starts in the waiting state. btnOk_Click runs after Load and overrides
            // these flags.
            divWait.Visible = true;
            divFailure.Visible = false;
            divSuccess.Visible = false;

            // UserList puts the address into the session before it redirects here. With no session
            // value, this shows empty and btnOk_Click finds no match.
            lblUserName.Text = Convert.ToString(Session["__AdminUser"]);
        }
        //===============================

        //===============================
        /// <summary>
        /// Handles the Click event of the btnCancel control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        //===============================
        private void btnCancel_Click(object sender, System.EventArgs e)
        {
            Response.Redirect("Default.aspx", true);
        }
        //===============================

        //===============================
        /// <summary>
        /// Handles the Click event of the btnOk control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        //===============================
        private void btnOk_Click(object sender, System.EventArgs e)
        {
            DataSet dsQueryResults = new DataSet();
            dsQueryResults.Clear();

            // The file one level up is tried first, then the one in this folder. If neither
            // exists, failure is shown and nothing is changed.
            string sGenericConfigFilePath = Server.MapPath("../Users.config");
            if (!System.IO.File.Exists(sGenericConfigFilePath))
            {
                // Try the plug-in directory for the config file
                if (System.IO.File.Exists(Server.MapPath("Users.config")))
                    sGenericConfigFilePath = Server.MapPath("Users.config");
                else
                {
                    divFailure.Visible = true;
                    divSuccess.Visible = false;
                    divWait.Visible = false;
                    return;
                }
            }

            System.IO.FileStream stream = new System.IO.FileStream(sGenericConfigFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
            System.IO.StreamReader sr = new System.IO.StreamReader(stream);
            dsQueryResults.ReadXml(sr);
            stream.Close();

            bool bFoundMatch = false;
            foreach (DataRow dr in dsQueryResults.Tables[0].Rows)
            {
                // Only the first row with a matching email is removed. The break is required
                // because changing Rows breaks the foreach enumerator.
                if (Convert.ToString(Session["__AdminUser"]) == dr["UserEmail"].ToString())
                {
                    try
                    {
                        dsQueryResults.Tables[0].Rows.Remove(dr);
                        bFoundMatch = true;
                        break;
                    }
                    catch
                    {
                        divFailure.Visible = true;
                        divSuccess.Visible = false;
                        divWait.Visible = false;
                        return;
                    }
                }
            }

            // The file is written only when a row was removed. An unknown user shows failure and
            // leaves the file untouched.
            if (bFoundMatch)
            {
                try
                {
                    // FileMode.Create empties the file, which then holds only what WriteXml writes
                    // from the dataset.
                    stream = new System.IO.FileStream(sGenericConfigFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(stream);
                    dsQueryResults.WriteXml(sw);
                    sw.Close();
                    stream.Close();
                }
                catch
                {
                    divFailure.Visible = true;
                    divSuccess.Visible = false;
                    divWait.Visible = false;
                    return;
                }
                divWait.Visible = false;
                divFailure.Visible = false;
                divSuccess.Visible = true;

            }
            else
            {
                divFailure.Visible = true;
                divSuccess.Visible = false;
                divWait.Visible = false;
                return;
            }
        }
        //===============================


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
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

    }
}
