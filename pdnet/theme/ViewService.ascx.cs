/*
 * Shows one service's details from the cached "ServiceStats" table. A request with "ServiceName"
 * in the query string is checked against the session's allowed names and the table. Its name,
 * display name and list selection are then saved in session, and the browser is sent back to
 * ViewService.aspx without the parameter. That request, and any other without it, reads
 * "__ServiceName" and fills the labels. For rows whose IsFireDaemon column is true, the first load
 * reads ServiceParams from the service's registry Parameters key into a text box, and the update
 * button writes it back.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using Microsoft.Win32;

namespace pd.net.theme
{
	public class ViewService : pd.net.classes.PDUserControl
	{
		protected System.Web.UI.WebControls.Image imgTopLeft;
		protected System.Web.UI.WebControls.Image imgTopRight;
		protected System.Web.UI.WebControls.Image imgBodyGradient;
		protected System.Web.UI.WebControls.Image imgSvcLogo;
		protected System.Web.UI.WebControls.Label txtDisplayName;
		protected System.Web.UI.WebControls.Label txtServiceName;
		protected System.Web.UI.WebControls.Image imgState;
		protected System.Web.UI.WebControls.Label txtState;
		protected System.Web.UI.WebControls.Label lblProcessID;
		protected System.Web.UI.WebControls.Label txtStartMode;
		protected System.Web.UI.WebControls.Label txtUser;
		protected System.Web.UI.WebControls.Label txtDescription;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divServiceParamsLeft;
		protected System.Web.UI.WebControls.TextBox tbxServiceParams;
		protected System.Web.UI.WebControls.Button btnServiceParamsUpdate;
		protected System.Web.UI.WebControls.Label lbUpdateResult;
		protected System.Web.UI.HtmlControls.HtmlGenericControl divServiceParamsRight;
		protected System.Web.UI.WebControls.LinkButton lbReloadCache;
		protected System.Web.UI.WebControls.Image imgBottomLeft;
		protected System.Web.UI.WebControls.Image imgSpacer;
		protected System.Web.UI.WebControls.Image imgBottomRight;
		new protected System.Web.Profile.DefaultProfile Profile
		{
			get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
		}
		new protected ASP.global_asax ApplicationInstance
		{
			get { return (ASP.global_asax)this.Context.ApplicationInstance; }
		}

		protected classes.Services clsSvc = new classes.Services();
		protected classes.clsServiceStats clsSvcstat = new classes.clsServiceStats();

		private void Page_Load(object sender, System.EventArgs e)
		{
			if (HttpContext.Current.Cache["ServiceStats"] == null)
			{
				clsSvcstat = clsSvc.RetrieveServiceStats();
				HttpContext.Current.Cache.Insert("ServiceStats", clsSvcstat, null, DateTime.Now.AddMinutes(2), Cache.NoSlidingExpiration);
			}
			else
			{
				clsSvcstat = (classes.clsServiceStats)HttpContext.Current.Cache["ServiceStats"];
			}

			string sSvcName = "";

			if (Request.QueryString["ServiceName"] == null)
			{
				// With neither a query-string nor a session name the request ends at Default.aspx,
				// so ToString below never sees null.
				if (Session["__ServiceName"] == null)
				{
					Response.Redirect("Default.aspx", true);
				}

				sSvcName = Session["__ServiceName"].ToString();
			}
			else
			{
				sSvcName = Request.QueryString["ServiceName"];

				if (Session["ServicesText"].ToString() != "*")
				{
					if (!IsInArray(sSvcName, (string[])Session["Services"]))
					{
						Response.Redirect("Default.aspx", true);
					}
				}

				// Quotes are doubled, so a name a'b filters as 'a''b'. An empty result ends the
				// request, which keeps dtView[0] below valid.
				System.Data.DataRow[] rFilterTest = clsSvcstat.Services.Select("ServiceName = '" + sSvcName.Replace("'", "''") + "'");
				if (rFilterTest.Length == 0)
				{
					Response.Redirect("Default.aspx", true);
				}

				Session.Add("__ServiceName", sSvcName);

				DataView dtView;
				DataRowView dtRowView;
				classes.ListSelection objSelection;

				dtView = new DataView(clsSvcstat.Services);
				dtView.RowFilter = "ServiceName = '" + sSvcName.Replace("'", "''") + "'";
				dtRowView = dtView[0];

				Session.Add("__ServiceFriendlyName", dtRowView["DisplayName"].ToString());

				objSelection = new classes.ListSelection();
				objSelection.FilterIsOn = (bool)Session["__Filter"];

				Int32 iItemIndex = 0;
				
				// The row's index in the list as ServiceList shows it, with its filter and sort
				string sListFilter = ((bool)Session["__Filter"] ? "IsFireDaemon = true AND " : "") + (Session["ServicesText"].ToString() == "*" ? "1 = 1" : "ServiceName IN ('" + String.Join("','", (string[])Session["Services"]) + "')");
				// IndexOf compares row references, which match because Select returns the table's
				// own rows. A row the list filter excludes, such as a service without the flag
				// while the filter is on, yields -1. The sort defaults copy BindGrid's.
				if ((rFilterTest != null) && (rFilterTest.Length > 0))
				{
					iItemIndex = Array.IndexOf(clsSvcstat.Services.Select(sListFilter, (Session["__SortExpression"] ?? "DisplayName") + " " + (Session["__SortDirection"] ?? "ASC")), rFilterTest[0]);
				}

				objSelection.ListItem = iItemIndex;
				// The status comes from clsSvc.ServiceStatus, not from the cached row.
				objSelection.ServiceStatus = clsSvc.ServiceStatus(sSvcName);
				
				Session["__SelectedService"] = objSelection;
				// The redirect drops the query string, so the next request takes the session path.
				Response.Redirect("~/ViewService.aspx", true);
			}

			if (Session["ServicesText"].ToString() != "*")
			{
				if (!IsInArray(sSvcName, (string[])Session["Services"]))
				{
					Response.Redirect("Default.aspx", true);
				}
			}

			// The name must have a row in the cached table; an empty view makes index 0 throw.
			DataView dtView1 = new DataView(clsSvcstat.Services);
			dtView1.RowFilter = "ServiceName = '" + sSvcName.Replace("'", "''") + "'";
			DataRowView dtRowView1 = dtView1[0];

			txtDescription.Text = dtRowView1["Description"].ToString();
			txtDisplayName.Text = dtRowView1["DisplayName"].ToString();
			txtServiceName.Text = dtRowView1["ServiceName"].ToString();
			txtStartMode.Text = dtRowView1["StartMode"].ToString();
			txtState.Text = dtRowView1["State"].ToString();
			txtUser.Text = dtRowView1["StartName"].ToString();

			if ((bool)dtRowView1["Running"])
			{
				lblProcessID.Text = "(Process ID: " + dtRowView1["ProcessID"].ToString() + ")";
				lblProcessID.Visible = true;
				imgState.ImageUrl = GetImageUrl("state-Running.gif");
			}
			else
			{
				lblProcessID.Visible = false;
				imgState.ImageUrl = GetImageUrl("state-Stopped.gif");
			}

			if ((bool)dtRowView1["IsFireDaemon"])
			{
				imgSvcLogo.ImageUrl = GetImageUrl("logo-fd-18x18.gif");
			}
			else
			{
				imgSvcLogo.ImageUrl = GetImageUrl("logo-service-18x18.gif");
			}

			lbUpdateResult.Text = "";

			// Only the first load fills the box, so text typed before a post back is kept for the
			// update click.
			if (!(this.Page.IsPostBack))
			{
				if ((bool)dtRowView1["IsFireDaemon"])
				{
					divServiceParamsLeft.Visible = true;
					divServiceParamsRight.Visible = true;
					btnServiceParamsUpdate.Enabled = true;

					try
					{
						// OpenSubKey returns null for a missing key; the exception that follows is
						// swallowed, leaving the box as it was.
						RegistryKey pRegistryKey = Registry.LocalMachine.OpenSubKey(@"SYSTEM\CurrentControlSet\Services\" + txtServiceName.Text + @"\Parameters");
						Object o = pRegistryKey.GetValue("ServiceParams");
						pRegistryKey.Close();
						if (o != null)
						{
							tbxServiceParams.Text = o.ToString();
						}
						else
						{
							tbxServiceParams.Text = "";
						}

					}
					catch (Exception)
					{
					}
				}
				else
				{
					divServiceParamsLeft.Visible = false;
					divServiceParamsRight.Visible = false;
					tbxServiceParams.Text = "";
					btnServiceParamsUpdate.Enabled = false;
				}

			}
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.lbReloadCache.Click += new System.EventHandler(this.lbReloadCache_Click);
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Runs after Page_Load has filled the labels from the earlier data, so the refreshed stats
		/// show on the next request; the new entry gets a fresh two-minute expiry.
		/// </summary>
		private void lbReloadCache_Click(object sender, System.EventArgs e)
		{
			clsSvcstat = clsSvc.RetrieveServiceStats();
			HttpContext.Current.Cache.Remove("ServiceStats");
			HttpContext.Current.Cache.Insert("ServiceStats", clsSvcstat, null, DateTime.Now.AddMinutes(2), Cache.NoSlidingExpiration);
		}

		/// <summary>
		/// Exact, case-sensitive match; a null array throws.
		/// </summary>
		protected bool IsInArray(string item, string[] array)
		{
			foreach (string i in array)
			{
				if (i == item)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Only the Parameters key is opened for writing, and the value is stored as a registry
		/// string. A missing key on the path or a failed write lands in the catch and shows the
		/// error text. The service name comes from the label that Page_Load refilled on this post
		/// back.
		/// </summary>
		protected void btnServiceParamsUpdate_Click(object sender, EventArgs e)
		{
			try
			{
				RegistryKey pRegistryKey = Registry.LocalMachine;
				pRegistryKey.OpenSubKey("SYSTEM").OpenSubKey("CurrentControlSet").OpenSubKey("Services").OpenSubKey(txtServiceName.Text).OpenSubKey("Parameters", true).SetValue("ServiceParams", tbxServiceParams.Text, RegistryValueKind.String);
				lbUpdateResult.Text = "Parameters updated";
			}
			catch (Exception)
			{
				lbUpdateResult.Text = "Parameters updating error";
			}
		}
	}
}
