using System;
using System.Data;
using System.Collections;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;


namespace pd.net.Administrate.theme
{
    public partial class AddUser : pd.net.classes.PDUserControl
    {

        //=======================================================
        /// <summary>
        /// Handles the Load event of the Page control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        //=======================================================
        private void Page_Load(object sender, System.EventArgs e)
        {
            // The service list is bound only on first load. On postback the list box keeps its
            // items and selections from view state, and binding again would clear what the user
            // picked.
            if (!Page.IsPostBack)
            {
                pd.net.classes.Services theServices = new pd.net.classes.Services();
                SortedList sl = new SortedList();
                DataView dv = new DataView(theServices.GetServiceList());
                foreach (DataRowView dr in dv)
                {
                    // SortedList orders the items by DisplayName. A second service with the same
                    // DisplayName makes Add throw.
                    sl.Add(dr["DisplayName"], dr["ServiceName"]);
                }
                lbServices.DataSource = sl;
                lbServices.DataBind();
            }
        }
        //=======================================================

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
            this.cbAdmin.CheckedChanged += new System.EventHandler(this.cbAdmin_CheckedChanged);
            this.rbServices.SelectedIndexChanged += new System.EventHandler(this.rbServices_SelectedIndexChanged);
            this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

        //===========================================
        /// <summary>
        /// Handles the CheckedChanged event of the cbAdmin control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        //===========================================
        private void cbAdmin_CheckedChanged(object sender, System.EventArgs e)
        {
            if (cbAdmin.Checked)
            {
                rbServices.Enabled = false;
                // Index 0 is the choice that btnAdd_Click saves as "*". Index 1 makes it save the
                // services picked in the list box.
                rbServices.SelectedIndex = 0;
                lbServices.Enabled = false;
            }
            else
            {
                rbServices.Enabled = true;
                rbServices.SelectedIndex = 1;
                lbServices.Enabled = true;
            }
        }
        //===========================================

        //===========================================
        /// <summary>
        /// Handles the SelectedIndexChanged event of the rbServices control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        //===========================================
        private void rbServices_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (rbServices.SelectedIndex == 0)
                lbServices.Enabled = false;
            else
                lbServices.Enabled = true;
        }
        //===========================================

        //===========================================
        /// <summary>
        /// Handles the Click event of the btnAdd control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        //===========================================
        private void btnAdd_Click(object sender, System.EventArgs e)
        {
            if (Page.IsValid)
            {
                DataSet dsQueryResults = new DataSet();
                string sGenericConfigFilePath = Server.MapPath("~/Users.config");

                // The Users.config in the page's own folder is used only when the root file is
                // missing and that one exists. Otherwise the root path stays, and opening it below
                // throws if it is absent.
                if (!System.IO.File.Exists(sGenericConfigFilePath) &&
                System.IO.File.Exists(Server.MapPath("Users.config")))
                    sGenericConfigFilePath = Server.MapPath("Users.config");

                System.IO.FileStream stream = new System.IO.FileStream(sGenericConfigFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                System.IO.StreamReader sr = new System.IO.StreamReader(stream);
                dsQueryResults.ReadXml(sr);
                stream.Close();
                string sRoles = "";
                // Roles ends up as "Admin", "User", "Admin User", or empty when neither box is
                // checked. EditUser reads these back with substring matches.
                if (cbAdmin.Checked)
                    sRoles = "Admin";
                if (cbUser.Checked)
                {
                    if (cbAdmin.Checked)
                        sRoles = "Admin User";
                    else
                        sRoles = "User";
                }

                StringBuilder sbServices = new StringBuilder();
                // An admin always gets "*", whatever is picked in the list. Otherwise the picked
                // values are joined by single spaces, e.g. "svcA svcB". Picking nothing gives an
                // empty string.
                if (cbAdmin.Checked || rbServices.SelectedIndex == 0)
                {
                    sbServices.Append("*");
                }
                else
                {
                    bool bFirst = true;
                    foreach (ListItem li in lbServices.Items)
                    {
                        if (li.Selected)
                        {
                            if (!bFirst)
                                sbServices.Append(" ");
                            sbServices.Append(li.Value);
                            if (bFirst)
                                bFirst = false;
                        }
                    }
                }
                // Only the SHA1 hex digest from FormsAuthentication goes into the file. The plain
                // text is never written.
                string sEncryptedPasswd = FormsAuthentication.HashPasswordForStoringInConfigFile(txtPassword.Text, "SHA1");
                // The columns come from what ReadXml found in the file, so Tables[0] must already
                // hold these four fields. An email already in the file is not checked for, so the
                // same address can end up in two rows.
                DataRow row = dsQueryResults.Tables[0].NewRow();
                row["UserEmail"] = txtUserEmail.Text;
                row["UserPassword"] = sEncryptedPasswd;
                row["Roles"] = sRoles;
                row["Services"] = sbServices.ToString();

                dsQueryResults.Tables[0].Rows.Add(row);
                dsQueryResults.AcceptChanges();

                // FileMode.Create empties the file first, so the whole user list is written again
                // from the dataset.
                stream = new System.IO.FileStream(sGenericConfigFilePath, System.IO.FileMode.Create, System.IO.FileAccess.ReadWrite);
                System.IO.StreamWriter sw = new System.IO.StreamWriter(stream);
                dsQueryResults.WriteXml(sw);
                sw.Close();
                stream.Close();

                Response.Redirect("Default.aspx");
            }
        }
        //===========================================
    }
}
