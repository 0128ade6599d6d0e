/*
 * Renders the service panel. On load it takes service statistics from the application cache,
 * fetching them from Services and caching them for two minutes when absent, shows the statistics
 * block only to Admin users, and picks button images from the selected service and the filter flag
 * kept in session. It then binds the repeater to the rows this account may see.
 * Session["ServicesText"] equal to "*" means only rows flagged IsFireDaemon; otherwise
 * Session["Services"] lists the allowed names. Click handlers run after Page_Load, so they use the
 * statistics it loaded; they either redirect to an action page or start or stop services, then
 * refresh the cache.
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

using pd.net.classes;

namespace pd.net.theme
{
	/// <summary>
	/// Summary description for Body.
	/// </summary>
	public class Body : PDUserControl
	{
        /// <summary>
        /// Virtual so a derived control can return its own base address; this class returns an
        /// empty string.
        /// </summary>
        protected virtual string sBaseURL()
        {
            return "";
        }

		/// <summary>
		/// Used both to read service statistics and to start, stop and query single services.
		/// </summary>
		protected Services clsSvc = new Services();
		/// <summary>
		/// Replaced in Page_Load by the cached or freshly retrieved statistics, so the initial
		/// instance is only a placeholder until then.
		/// </summary>
		protected clsServiceStats  clsSvcstat = new clsServiceStats();
		/// <summary>
		/// Exposed through ShowStart.
		/// </summary>
		protected bool bEnableStopStart = false;
		protected bool bEnableRestart = false;

    protected System.Web.UI.WebControls.Image imgLogoarea;
    protected System.Web.UI.WebControls.Image divider1;
    protected System.Web.UI.WebControls.Image topbackground;
    protected System.Web.UI.WebControls.ImageButton ibtnSvcList;
    protected System.Web.UI.WebControls.Image divider2;
    protected System.Web.UI.WebControls.ImageButton ibtnSvcStopStart;
    protected System.Web.UI.WebControls.ImageButton ibtnSvcRestart;
    protected System.Web.UI.WebControls.Image divider3;
    protected System.Web.UI.WebControls.ImageButton ibtnSvcStartAll;
    protected System.Web.UI.WebControls.ImageButton ibtnSvcStopAll;
    protected System.Web.UI.WebControls.Image divider4;
    protected System.Web.UI.WebControls.ImageButton ibtnFilter;
    protected System.Web.UI.WebControls.Image divider5;
    protected System.Web.UI.WebControls.ImageButton ibtnLogOff;
    protected System.Web.UI.WebControls.Image divider6;
    protected System.Web.UI.WebControls.ImageButton ibtnAbout;
    protected System.Web.UI.WebControls.ImageButton ibtnRDP;
    protected System.Web.UI.WebControls.Image divider7;
    protected System.Web.UI.WebControls.Repeater rptSvcs;
    protected System.Web.UI.WebControls.Label FDServicesRunning;
    protected System.Web.UI.WebControls.Label ServicesRunning;
    protected System.Web.UI.WebControls.Label FDServicesStopped;
    protected System.Web.UI.WebControls.Label ServicesStopped;
    /// <summary>
    /// Holds the running and stopped counters; visible only for the Admin role.
    /// </summary>
    protected System.Web.UI.HtmlControls.HtmlGenericControl divServiceInfo;

	// Service array item in list
	protected bool IsInArray(string item, string[] array)
	{
		// Linear search with ordinal, case-sensitive string equality, so "Web" does not match
		// "web"; an empty array gives false.
		bool blnInstance = false;
		foreach (string objItem in array)
		{
			if (objItem == item)
			{
				blnInstance = true;
				break;
			}
		}
		return blnInstance;				
	}
		
	protected void Page_Load(object sender, System.EventArgs e)
	{
		if(System.Web.HttpContext.Current.Cache["ServiceStats"] == null)
		{
			clsSvcstat = clsSvc.RetrieveServiceStats();
			// Absolute expiry with no sliding window: the statistics are at most two minutes old
			// unless a handler reinserts them sooner.
			System.Web.HttpContext.Current.Cache.Insert("ServiceStats",clsSvcstat,null,DateTime.Now.AddMinutes(2),System.Web.Caching.Cache.NoSlidingExpiration);
		}else{
			clsSvcstat = (clsServiceStats)System.Web.HttpContext.Current.Cache["ServiceStats"];
		}


		if (Context.User.IsInRole("Admin"))
		{
			divServiceInfo.Visible = true;
			Trace.Write("PD Debug", "Showing Service Stats.");
		}
		else
		{
			divServiceInfo.Visible = false;
			Trace.Write("PD Debug", "Hiding Service Stats - not admin user.");
		}
		
	// fix images
		ibtnSvcList.ImageUrl = GetImageUrl("button_list.gif");
		ibtnAbout.ImageUrl = GetImageUrl("button_about.gif");
		ibtnLogOff.ImageUrl = GetImageUrl("button_logoff.gif");
		ibtnSvcStartAll.ImageUrl = GetImageUrl("button_startall.gif");
		ibtnSvcStopAll.ImageUrl = GetImageUrl("button_stopall.gif");
		// With no selected service, both the restart and the stop/start buttons show their
		// inactive images.
		if (Session["__SelectedService"] == null)
		{
			ibtnSvcRestart.ImageUrl = GetImageUrl("button_restart_dead.gif");
			ibtnSvcStopStart.ImageUrl = GetImageUrl("button_start_dead.gif");
			Trace.Write("PD Debug", ibtnSvcStopStart.ImageUrl);
		}
		else
		{
			Trace.Write("PD Debug", GetImageUrl("button_start_dead.gif"));
			ListSelection clsListSelection = (ListSelection)Session["__SelectedService"];
			// ServiceStatus true means running: restart is offered and the toggle shows stop; when
			// stopped, restart is inactive and the toggle shows start.
			if (clsListSelection.ServiceStatus)
			{
				ibtnSvcRestart.ImageUrl = GetImageUrl("button_restart.gif");
				ibtnSvcStopStart.ImageUrl = GetImageUrl("button_stop.gif");
			}
			else
			{
				ibtnSvcRestart.ImageUrl = GetImageUrl("button_restart_dead.gif");
				ibtnSvcStopStart.ImageUrl = GetImageUrl("button_start.gif");
			}
		}
		if (Session["__Filter"] == null)
		{
			ibtnFilter.ImageUrl = GetImageUrl("button_filter_off.gif");
			// Stored as false so later loads and ibtnFilter_Click can cast the value to bool.
			Session["__Filter"] = false;						
		}
		else 
			if ((bool)Session["__Filter"])
				ibtnFilter.ImageUrl = GetImageUrl("button_filter.gif");
			else
                ibtnFilter.ImageUrl = GetImageUrl("button_filter_off.gif");

		// The blank table gives the same columns as Services; its rows are cleared before filling.
		DataTable objSvcs = clsSvcstat.BlankServiceTable;
		objSvcs.Rows.Clear();

		// ToString throws if "ServicesText" is missing from the session; Header signs the user out
		// and redirects in that case.
		string svcText = Session["ServicesText"].ToString();
		string[] svcs = (string[])Session["Services"];
		Trace.Write("PD Debug", String.Format("svc = {0}",svcText ));
		
		foreach(DataRow row in clsSvcstat.Services.Rows)
		{
			// An explicit list admits any listed service, whether or not it is flagged
			// IsFireDaemon; "*" admits only flagged rows.
			if (svcText != "*")
			{
				if (IsInArray(row["ServiceName"].ToString(), svcs))
				{
					Trace.Write("PD Debug", String.Format("Service: {0} is in the service list.",svcText ));
					// ItemArray copies the values into a new row, because a DataRow cannot belong
					// to two tables.
					objSvcs.Rows.Add(row.ItemArray);
				}
			}
			else if ((bool)row["IsFireDaemon"])				//  * show only FireDaemon
				objSvcs.Rows.Add(row.ItemArray);
		}

		// Set databind
		rptSvcs.DataSource = objSvcs;
		rptSvcs.DataBind();

		// The counters come from the full statistics, not the filtered table, so they can include
		// services the repeater hides.
		FDServicesRunning.Text = clsSvcstat.FDServicesRunning.ToString();
		FDServicesStopped.Text = clsSvcstat.FDServicesStopped.ToString();
		ServicesRunning.Text = clsSvcstat.ServiceRunning.ToString();
		ServicesStopped.Text = clsSvcstat.ServiceStopped.ToString();	
	}

	/// <summary>
	/// Strips everything up to the first colon from names with the FireDaemon prefix: "FireDaemon
	/// Service: Web" becomes " Web", leading space kept; other names pass through unchanged.
	/// </summary>
	protected string TrimFDText ( object oService ) 
	{
		string strReturn = oService.ToString();
		if (strReturn.StartsWith("FireDaemon Service:"))
		{
			int pos = strReturn.IndexOf(":");
			strReturn = strReturn.Substring(pos + 1);
		}
        return strReturn;		
	}
  #region Web Form Designer generated code
  /// <summary>
  /// Handlers must be attached before base.OnInit so they are in place when the Load and postback
  /// events fire.
  /// </summary>
  override protected void OnInit(EventArgs e)
  {
    //
    // CODEGEN: This call is required by the ASP.NET Web Form Designer.
    //
    InitializeComponent();
    base.OnInit(e);
  }
		
  private void InitializeComponent()
  {    
	this.ibtnSvcList.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnSvcList_Click);
	this.ibtnSvcStopStart.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnSvcStopStart_Click);
	this.ibtnSvcRestart.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnSvcRestart_Click);
	this.ibtnSvcStartAll.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnSvcStartAll_Click);
	this.ibtnSvcStopAll.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnSvcStopAll_Click);
	this.ibtnFilter.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnFilter_Click);
	this.ibtnLogOff.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnLogOff_Click);
	this.ibtnAbout.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnAbout_Click);
	this.ibtnRDP.Click += new System.Web.UI.ImageClickEventHandler(this.ibtnRDP_Click);
	this.Load += new System.EventHandler(this.Page_Load);

  }
  #endregion

  /// <summary>
  /// Queries the live service state rather than the cached selection to pick the stop or start
  /// page; with no selection nothing happens and the page renders again.
  /// </summary>
  private void ibtnSvcStopStart_Click(object sender, System.Web.UI.ImageClickEventArgs e)
  {
	if (Session["__SelectedService"] != null)
	{
		// Assumes "__ServiceName" is set whenever "__SelectedService" is.
		if (clsSvc.ServiceStatus(Session["__ServiceName"].ToString()))
			Response.Redirect("~/StopService.aspx", true);
		else
			Response.Redirect("~/StartService.aspx", true);
	}
  }

  private void ibtnSvcRestart_Click(object sender, System.Web.UI.ImageClickEventArgs e)
  {
	if (Session["__SelectedService"] != null)
	{
		// Restart is offered only for a running service; a stopped one goes back to its view page
		// instead.
		if (clsSvc.ServiceStatus(Session["__ServiceName"].ToString()))
			Response.Redirect("~/RestartService.aspx", true);
		else
			Response.Redirect("~/ViewService.aspx", true);
	}
  }
		protected bool ShowStart
		{		
			get{return bEnableStopStart;}
			set{bEnableStopStart = value;}
		}
    /// <summary>
    /// For "Web" this returns "~/ViewService.aspx?ServiceName=Web".
    /// </summary>
    protected string MakeLink(object oService)
    {
	    return string.Format("~/ViewService.aspx?ServiceName={0}",oService);
    }
    protected string MakeUrl(object oState)
    {
        // A state value X maps to the image "state-X.gif" resolved through GetImageUrl.
        return GetImageUrl("state-" + oState.ToString() + ".gif");
    }
	protected new System.Web.Profile.DefaultProfile Profile
	{
		get{return ((System.Web.Profile.DefaultProfile)(this.Context.Profile));}
	}
	protected new ASP.global_asax ApplicationInstance
	{
		get{return ((ASP.global_asax)(this.Context.ApplicationInstance));}

	}
    protected void ibtnSvcList_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
      // Clears all three selection keys so Page_Load shows the inactive restart and start images
      // and Header shows the plain title.
      try{Session.Remove("__SelectedService");}catch{};
      try{Session.Remove("__ServiceName");}catch{};
      try{Session.Remove("__ServiceFriendlyName");}catch{};
      
      // redirect to default.aspx
      RedirectToClientDefaultPage();
    }

    protected void ibtnFilter_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
      // Toggles the flag; a missing value becomes false, which Page_Load normally prevents by
      // initialising it.
      if (Session["__Filter"] == null)
        Session.Add("__Filter",false);
      else if ((bool)Session["__Filter"])
        Session["__Filter"] = false;
      else 
        Session["__Filter"] = true;
      // redirect to default.aspx
      RedirectToClientDefaultPage();
    }

    protected void ibtnLogOff_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
      // Only removes the forms authentication ticket; the session keys are left in place.
      System.Web.Security.FormsAuthentication.SignOut();
      RedirectToClientDefaultPage();
    }
    protected void ibtnSvcStartAll_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
      // Get list of FireDaemon services
      DataView view = new DataView(clsSvcstat.Services);
      // The view already limits rows to stopped FireDaemon services, so in the "*" case f is
      // always true.
      view.RowFilter = "IsFireDaemon = true AND Running = false";

      // get the list of services allowed for this account
      string svcText = Session["ServicesText"].ToString();
      string[] svcs = (string[])Session["Services"];
    
      // start all services allowed and not running
      foreach (DataRowView row in view)
      {
        bool f = false;

		// filter based on AD group
		// skip if we have a service list and this service is not in it
		// skip if it doesn't have the property
		if(svcText != "*" )
		{
			// With an explicit list, a listed service is started only if it also passed the view
			// filter above.
			if(IsInArray(row["ServiceName"].ToString(),svcs))
				f=true;
		}
		else
              f=(bool)row["IsFireDaemon"];

        // start them
        if (f)
          clsSvc.StartService(row["ServiceName"].ToString());
      }

   	  // Cached service update
	  clsSvcstat = clsSvc.RetrieveServiceStats();
	  // Reinserting fresh statistics lets the next page show the new states without waiting for
	  // the two-minute expiry.
	  System.Web.HttpContext.Current.Cache.Insert("ServiceStats",clsSvcstat,null,DateTime.Now.AddMinutes(2),System.Web.Caching.Cache.NoSlidingExpiration);
	  // redirect to default.aspx
      RedirectToClientDefaultPage();
    }

    protected void ibtnSvcStopAll_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
      // Get list of FireDaemon services
      DataView view = new DataView(clsSvcstat.Services);
      // Mirror of start-all: only running FireDaemon services that the account may see are
      // stopped.
      view.RowFilter = "IsFireDaemon = true AND Running = true";

      // get the list of services allowed for this account
      string svcText = Session["ServicesText"].ToString();
      string[] svcs = (string[])Session["Services"];

      // stop all services allowed and running
      foreach (DataRowView row in view)
      {
        bool f=false;
        // filter based on AD group
		// skip if we have a service list and this service is not in it
		// skip if it doesn't have the property
		if(svcText != "*" )
		{
			if(IsInArray(row["ServiceName"].ToString(),svcs))
                f=true;
		}
		else
               f=(bool)row["IsFireDaemon"];

        // stop them
        if (f)
          clsSvc.StopService(row["ServiceName"].ToString());
      }

      // Cached service update
      clsSvcstat = clsSvc.RetrieveServiceStats();
      // Refreshes the cache so the stopped states appear at once.
      System.Web.HttpContext.Current.Cache.Insert("ServiceStats",clsSvcstat,null,DateTime.Now.AddMinutes(2),System.Web.Caching.Cache.NoSlidingExpiration);
      // redirect to default.aspx
      RedirectToClientDefaultPage();
    }
    private void ibtnAbout_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
      Response.Redirect("~/About.aspx", true);
    }
    private void ibtnRDP_Click(object sender, System.Web.UI.ImageClickEventArgs e)
    {
      Response.Redirect("~/TSWeb/default.htm", true);
    }
	}
}
