/*
 * Lists services in a sortable, filterable grid built from a stats object shared through the
 * application cache under "ServiceStats" and rebuilt at most every two minutes. Page_Load fills
 * clsSvcstat from that cache, then BindGrid turns session state into a DataView sort and row
 * filter. That state is the sort column and direction, the "__Filter" flag, "ServicesText" and the
 * "Services" names. GetServiceNameFromIndex and GetServiceFriendlyNameFromIndex rebuild the same
 * view to map a clicked row index back to its row, so a change to the filter or sort must be made
 * in all three methods.
 */
using System;
using System.Data;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;

namespace pd.net.theme
{
	public class ServiceList : pd.net.classes.PDUserControl
	{
		protected System.Web.UI.WebControls.Image imgTopLeft;
		protected System.Web.UI.WebControls.Image imgTopRight;
		protected System.Web.UI.WebControls.Image imgBodyGradient;
		protected System.Web.UI.WebControls.GridView gvSvcList;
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
		/// <summary>
		/// Holds only a placeholder until Page_Load replaces it with the cached stats; the
		/// row-index lookups read it, so they rely on Load having run before the grid's events.
		/// </summary>
		protected classes.clsServiceStats clsSvcstat = new classes.clsServiceStats();

		private void Page_Load(object sender, System.EventArgs e)
		{
			// Absolute expiry of two minutes with no sliding, so the rows shown can be up to two
			// minutes old; on a miss the fresh object is both used here and cached for later
			// requests.
			if (HttpContext.Current.Cache["ServiceStats"] == null)
			{
				clsSvcstat = clsSvc.RetrieveServiceStats();
				HttpContext.Current.Cache.Insert("ServiceStats", clsSvcstat, null, DateTime.Now.AddMinutes(2), Cache.NoSlidingExpiration);
			}
			else
			{
				clsSvcstat = (classes.clsServiceStats)HttpContext.Current.Cache["ServiceStats"];
			}

			BindGrid();
		}
		/// <summary>
		/// Session keys that are missing get defaults here, so the sort handler and RowCommand can
		/// read them without null checks.
		/// </summary>
		private void BindGrid()
		{
			try
			{
				if (Session["__SortExpression"] == null)
				{
					Session["__SortExpression"] = "DisplayName";
				}
			}
			catch
			{
				Session["__SortExpression"] = "DisplayName";
			}

			try
			{
				if (Session["__SortDirection"] == null)
				{
					Session["__SortDirection"] = "ASC";
				}
			}
			catch
			{
				Session["__SortDirection"] = "ASC";
			}

			System.Text.StringBuilder sbFilter = new System.Text.StringBuilder();

			bool bFilterState = false;

			try
			{
				// A missing flag is stored as false so the bool casts in the selection check and
				// in RowCommand find a value.
				if (Session["__Filter"] == null)
				{
					Session.Add("__Filter", false);
					bFilterState = false;
				}
				else
				{
					if ((bool)Session["__Filter"])
					{
						// With the flag on, only rows whose IsFireDaemon column is true are kept.
						sbFilter.Append("IsFireDaemon = true");
					}
					bFilterState = (bool)Session["__Filter"];
				}
			}
			catch
			{
				bFilterState = false;
			}

			// "*" means every service; any other value limits rows to the names in the Services
			// array, and a missing value throws on ToString. Example: flag on and Services
			// {"A","B"} gives IsFireDaemon = true AND (ServiceName = 'A' OR ServiceName = 'B').
			if (Session["ServicesText"].ToString() != "*")
			{
				if (bFilterState)
				{
					sbFilter.Append(" AND (");
				}
				else
				{
					sbFilter.Append("(");
				}


				// Puts OR only between names, never before the first one.
				bool bFirstLoop = true;
				foreach (string sItem in (string[])Session["Services"])
				{
					if (!bFirstLoop)
					{
						sbFilter.Append(" OR ");
					}

					sbFilter.Append("ServiceName = '");
					sbFilter.Append(sItem);
					sbFilter.Append("'");

					if (bFirstLoop)
					{
						bFirstLoop = false;
					}
				}

				sbFilter.Append(")");
			}

			// Restores the highlighted row only if it was chosen under the same filter state,
			// because the same index points at a different row once the filter changes.
			if ((Session["__SelectedService"] != null) && (((classes.ListSelection)Session["__SelectedService"]).FilterIsOn == (bool)Session["__Filter"]))
			{
				gvSvcList.SelectedIndex = ((classes.ListSelection)Session["__SelectedService"]).ListItem;
			}

			DataView dtView = new DataView(clsSvcstat.Services);
			dtView.Sort = Session["__SortExpression"].ToString() + " " + Session["__SortDirection"].ToString();
			dtView.RowFilter = sbFilter.ToString();

			gvSvcList.DataSource = dtView;
			gvSvcList.DataBind();
		}
		/// <summary>
		/// Repeats BindGrid's defaults, filter and sort so that ItemIndex, a row index of the bound
		/// grid, lands on the same row here; like BindGrid it also sets the grid's selected row.
		/// </summary>
		private string GetServiceNameFromIndex(int ItemIndex)
		{
			try
			{
				if (Session["__SortExpression"] == null)
				{
					Session["__SortExpression"] = "DisplayName";
				}
			}
			catch
			{
				Session["__SortExpression"] = "DisplayName";
			}

			try
			{
				if (Session["__SortDirection"] == null)
				{
					Session["__SortDirection"] = "ASC";
				}
			}
			catch
			{
				Session["__SortDirection"] = "ASC";
			}

			System.Text.StringBuilder sbFilter = new System.Text.StringBuilder();

			bool bFilterState = false;

			try
			{
				if (Session["__Filter"] == null)
				{
					Session.Add("__Filter", false);
					bFilterState = false;
				}
				else
				{
					if ((bool)Session["__Filter"])
					{
						sbFilter.Append("IsFireDaemon = true");
					}
					bFilterState = (bool)Session["__Filter"];
				}
			}
			catch
			{
				bFilterState = false;
			}

			if (Session["ServicesText"].ToString() != "*")
			{
				if (bFilterState)
				{
					sbFilter.Append(" AND (");
				}
				else
				{
					sbFilter.Append("(");
				}


				bool bFirstLoop = true;
				foreach (string sItem in (string[])Session["Services"])
				{
					if (!bFirstLoop)
					{
						sbFilter.Append(" OR ");
					}

					sbFilter.Append("ServiceName = '");
					sbFilter.Append(sItem);
					sbFilter.Append("'");

					if (bFirstLoop)
					{
						bFirstLoop = false;
					}
				}

				sbFilter.Append(")");
			}

			if ((Session["__SelectedService"] != null) && (((classes.ListSelection)Session["__SelectedService"]).FilterIsOn == (bool)Session["__Filter"]))
			{
				gvSvcList.SelectedIndex = ((classes.ListSelection)Session["__SelectedService"]).ListItem;
			}

			DataView dtView = new DataView(clsSvcstat.Services);
			dtView.Sort = Session["__SortExpression"].ToString() + " " + Session["__SortDirection"].ToString();
			dtView.RowFilter = sbFilter.ToString();

			return dtView[ItemIndex]["ServiceName"].ToString();
		}
		/// <summary>
		/// Builds the same view as GetServiceNameFromIndex but returns the DisplayName column;
		/// RowCommand calls both with the same index.
		/// </summary>
		private string GetServiceFriendlyNameFromIndex(int ItemIndex)
		{
			try
			{
				if (Session["__SortExpression"] == null)
				{
					Session["__SortExpression"] = "DisplayName";
				}
			}
			catch
			{
				Session["__SortExpression"] = "DisplayName";
			}

			try
			{
				if (Session["__SortDirection"] == null)
				{
					Session["__SortDirection"] = "ASC";
				}
			}
			catch
			{
				Session["__SortDirection"] = "ASC";
			}

			System.Text.StringBuilder sbFilter = new System.Text.StringBuilder();

			bool bFilterState = false;

			try
			{
				if (Session["__Filter"] == null)
				{
					Session.Add("__Filter", false);
					bFilterState = false;
				}
				else
				{
					if ((bool)Session["__Filter"])
					{
						sbFilter.Append("IsFireDaemon = true");
					}
					bFilterState = (bool)Session["__Filter"];
				}
			}
			catch
			{
				bFilterState = false;
			}

			if (Session["ServicesText"].ToString() != "*")
			{
				if (bFilterState)
				{
					sbFilter.Append(" AND (");
				}
				else
				{
					sbFilter.Append("(");
				}


				bool bFirstLoop = true;
				foreach (string sItem in (string[])Session["Services"])
				{
					if (!bFirstLoop)
					{
						sbFilter.Append(" OR ");
					}

					sbFilter.Append("ServiceName = '");
					sbFilter.Append(sItem);
					sbFilter.Append("'");

					if (bFirstLoop)
					{
						bFirstLoop = false;
					}
				}

				sbFilter.Append(")");
			}

			if ((Session["__SelectedService"] != null) && (((classes.ListSelection)Session["__SelectedService"]).FilterIsOn == (bool)Session["__Filter"]))
			{
				gvSvcList.SelectedIndex = ((classes.ListSelection)Session["__SelectedService"]).ListItem;
			}

			DataView dtView = new DataView(clsSvcstat.Services);
			dtView.Sort = Session["__SortExpression"].ToString() + " " + Session["__SortDirection"].ToString();
			dtView.RowFilter = sbFilter.ToString();

			return dtView[ItemIndex]["DisplayName"].ToString();
		}

		/// <summary>
		/// Chooses the icon from the path text: a path containing the executable name checked here
		/// gets the first icon, any other the generic one. The match is case-sensitive, so
		/// different letter case gets the generic icon.
		/// </summary>
		protected string GetServiceImage(object oInput)
		{

			string sServicePath = oInput.ToString();

			if (sServicePath.IndexOf("FireDaemon.exe") != -1)
			{
				return "logo-fd-18x18.gif";
			}
			else
			{
				return "logo-service-18x18.gif";
			}
		}
		/// <summary>
		/// The value must be a boxed int or the cast throws; 0 shows as blank, and 1234 as "1234".
		/// </summary>
		protected string CleanProcessID(object oProcessID)
		{
			if ((int)oProcessID == 0)
			{
				return "";
			}
			else
			{
				return oProcessID.ToString();
			}
		}

		/// <summary>
		/// CommandArgument is the row index written in gvSvcList_RowCreated. Both commands save the
		/// filter state, the index and the row's data key parsed as a bool, whose text must be
		/// "True" or "False". They also save the service and display names, with Session.Add
		/// replacing earlier values. Select then goes to the client default page and View to
		/// ViewService.aspx.
		/// </summary>
		protected void gvSvcList_RowCommand(object sender, GridViewCommandEventArgs e)
		{
			if (e.CommandName == "Select")
			{
				classes.ListSelection objSelection = new classes.ListSelection();
				objSelection.FilterIsOn = (bool)Session["__Filter"];
				objSelection.ListItem = Convert.ToInt32(e.CommandArgument);
				objSelection.ServiceStatus = bool.Parse(gvSvcList.DataKeys[Convert.ToInt32(e.CommandArgument)].Value.ToString());
				Session["__SelectedService"] = objSelection;

				Session.Add("__ServiceName", GetServiceNameFromIndex(Convert.ToInt32(e.CommandArgument)));
				Session.Add("__ServiceFriendlyName", GetServiceFriendlyNameFromIndex(Convert.ToInt32(e.CommandArgument)));

				this.RedirectToClientDefaultPage();
			}

			if (e.CommandName == "View")
			{
				Session.Add("__ServiceName", GetServiceNameFromIndex(Convert.ToInt32(e.CommandArgument)));
				Session.Add("__ServiceFriendlyName", GetServiceFriendlyNameFromIndex(Convert.ToInt32(e.CommandArgument)));

				classes.ListSelection objSelection = new classes.ListSelection();
				objSelection.FilterIsOn = (bool)Session["__Filter"];
				objSelection.ListItem = Convert.ToInt32(e.CommandArgument);
				objSelection.ServiceStatus = bool.Parse(gvSvcList.DataKeys[Convert.ToInt32(e.CommandArgument)].Value.ToString());
				Session["__SelectedService"] = objSelection;

				Response.Redirect("~/ViewService.aspx", true);
			}
		}

		/// <summary>
		/// The current sort column flips direction; any other column starts ascending. Example:
		/// from DisplayName ASC, clicking DisplayName gives DESC, then State gives State ASC.
		/// </summary>
		protected void gvSvcList_Sorting(object sender, GridViewSortEventArgs e)
		{
			if (Session["__SortExpression"].ToString() == e.SortExpression)
			{
				if (Session["__SortDirection"].ToString() == "ASC")
				{
					Session["__SortDirection"] = "DESC";
				}
				else
				{
					Session["__SortDirection"] = "ASC";
				}
			}
			else
			{
				Session["__SortExpression"] = e.SortExpression;
				Session["__SortDirection"] = "ASC";
			}

			BindGrid();
		}
		/// <summary>
		/// Writes the row index into the first control of the seventh cell so RowCommand can find
		/// the row; that cell must hold a LinkButton or the cast throws.
		/// </summary>
		protected void gvSvcList_RowCreated(object sender, GridViewRowEventArgs e)
		{
			if (e.Row.RowType == DataControlRowType.DataRow)
			{
				LinkButton lbLaunch = (LinkButton)e.Row.Cells[6].Controls[0];
				lbLaunch.CommandArgument = e.Row.RowIndex.ToString();

				LinkButton lbDesc = (LinkButton)e.Row.Cells[6].Controls[0];
				lbDesc.CommandArgument = e.Row.RowIndex.ToString();
			}
		}

		/// <summary>
		/// Maps a state value to an image, e.g. "Running" to "state-Running.gif", resolved through
		/// GetImageUrl.
		/// </summary>
		protected string MakeUrl(object oState)
		{
			return GetImageUrl("state-" + oState.ToString() + ".gif");
		}
	}
}
