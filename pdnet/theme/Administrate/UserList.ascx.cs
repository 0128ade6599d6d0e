using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace pd.net.theme.Administrate
{
	public partial class UserList : pd.net.classes.PDUserControl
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
			// The page is not stored by the browser, so going back does not show a list from
			// before an add, edit or delete.
			Response.Cache.SetNoStore();
			// The grid is bound on every load, postbacks included, so the rows exist when
			// RowCommand reads Rows by index.
			BindGrid();
		}
		//=======================================================

		//=======================================================
		/// <summary>
		/// Binds the grid.
		/// </summary>
		//=======================================================
		private void BindGrid()
		{
			try
			{
				// The sort choice lives in the session, and the first visit defaults to ascending
				// by email.
				if (Session["__AdminSortExpression"] == null)
					Session["__AdminSortExpression"] = "UserEmail";
			}
			catch
			{
				Session["__AdminSortExpression"] = "UserEmail";
			}
			try
			{
				if (Session["__AdminSortDirection"] == null)
					Session["__AdminSortDirection"] = "ASC";
			}
			catch
			{
				Session["__AdminSortDirection"] = "ASC";
			}

			DataSet dsUserData = new DataSet();
			string sUserConfigFilePath = Server.MapPath("../Users.config");

			if (!System.IO.File.Exists(sUserConfigFilePath))
			{
				// Try the plug-in directory for the config file
				if (System.IO.File.Exists(Server.MapPath("Users.config")))
					sUserConfigFilePath = Server.MapPath("Users.config");
				else
				{
					// With no Users.config in either place, the user is cleared and sent away.
					// Redirect with true ends the response, so the file is never opened.
					HttpContext.Current.User = null;
					Response.Redirect("Default.aspx", true);
				}
			}

			System.IO.FileStream stream = new System.IO.FileStream(sUserConfigFilePath, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			System.IO.StreamReader sr = new System.IO.StreamReader(stream);
			dsUserData.ReadXml(sr);
			stream.Close();

			DataTable dtUsers = dsUserData.Tables[0];
			DataView dvUsers = new DataView(dtUsers);
			// This builds a sort string such as "UserEmail ASC". The session value must name a
			// column in the file, or setting Sort throws.
			dvUsers.Sort = Session["__AdminSortExpression"] + " " + Session["__AdminSortDirection"];

			gvSvcList.DataSource = dvUsers;
			gvSvcList.DataBind();
		}
		//=======================================================

		//=======================================================
		/// <summary>
		/// Handles the Click event of the btnAddUser control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
		//=======================================================
		protected void btnAddUser_Click(object sender, System.EventArgs e)
		{
			Response.Redirect("AddUser.aspx", true);
		}
		//=======================================================

		//=======================================================
		/// <summary>
		/// Handles the RowCommand event of the gvSvcList control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">The <see cref="System.Web.UI.WebControls.GridViewCommandEventArgs"/> instance containing the event data.</param>
		//=======================================================
		protected void gvSvcList_RowCommand(object sender, System.Web.UI.WebControls.GridViewCommandEventArgs e)
		{
			switch (e.CommandName)
			{
				case "Delete":
					// CommandArgument holds the row index. Cells[0] must hold the email, because
					// DeleteUser and EditUser match it exactly against UserEmail.
					Session["__AdminUser"] = gvSvcList.Rows[int.Parse(e.CommandArgument.ToString())].Cells[0].Text;
					Response.Redirect("DeleteUser.aspx", true);
					break;
				case "Edit":
					Session["__AdminUser"] = gvSvcList.Rows[int.Parse(e.CommandArgument.ToString())].Cells[0].Text;
					Response.Redirect("EditUser.aspx", true);
					break;
			}
		}
		//=======================================================
	}
}
