<%@ Control Language="c#" AutoEventWireup="false" Inherits="pd.net.theme.Body" %>
<asp:Image id="imgLogoarea" runat="server" ImageUrl="~/theme/images/logoarea.gif"></asp:Image><br>
<asp:Image id="divider1" runat="server" ImageUrl="~/theme/images/divider.gif"></asp:Image><br>
<asp:Image id="topbackground" runat="server" ImageUrl="~/theme/images/topbackground.gif"></asp:Image><br>
<asp:ImageButton id="ibtnSvcList" runat="server" AlternateText="Service list"></asp:ImageButton><br>
<asp:Image id="divider2" runat="server" ImageUrl="~/theme/images/divider.gif"></asp:Image><br>
<asp:ImageButton id="ibtnSvcStopStart" runat="server" AlternateText="Stop/Start"></asp:ImageButton><br>
<asp:ImageButton id="ibtnSvcRestart" runat="server" AlternateText="Restart"></asp:ImageButton><br>
<asp:Image id="divider3" runat="server" ImageUrl="~/theme/images/divider.gif"></asp:Image><br>
<asp:ImageButton id="ibtnSvcStartAll" runat="server" AlternateText="Start all"></asp:ImageButton><br>
<asp:ImageButton id="ibtnSvcStopAll" runat="server" AlternateText="Stop all"></asp:ImageButton><br>
<asp:Image id="divider4" runat="server" ImageUrl="~/theme/images/divider.gif"></asp:Image><br>
<asp:ImageButton id="ibtnFilter" runat="server" AlternateText="Filter"></asp:ImageButton><br>
<asp:Image id="divider5" runat="server" ImageUrl="~/theme/images/divider.gif"></asp:Image><br>
<asp:ImageButton id="ibtnLogOff" runat="server" AlternateText="Log off"></asp:ImageButton><br>
<asp:Image id="divider6" runat="server" ImageUrl="~/theme/images/divider.gif"></asp:Image><br>
<asp:ImageButton id="ibtnAbout" runat="server" AlternateText="About"></asp:ImageButton><br>
<asp:ImageButton id="ibtnRDP" runat="server" ImageUrl="~/theme/images/button_rdp.gif" AlternateText="Remote desktop"></asp:ImageButton><br>
<asp:Image id="divider7" runat="server" ImageUrl="~/theme/images/divider.gif"></asp:Image><br>
<asp:Repeater id="rptSvcs" runat="server">
	<ItemTemplate>
		<asp:Image runat="server" ImageUrl='<%# MakeUrl(DataBinder.Eval(Container.DataItem, "State")) %>'></asp:Image>
		<asp:HyperLink runat="server" NavigateUrl='<%# MakeLink(DataBinder.Eval(Container.DataItem, "ServiceName")) %>' Text='<%# TrimFDText(DataBinder.Eval(Container.DataItem, "DisplayName")) %>'></asp:HyperLink><br>
	</ItemTemplate>
</asp:Repeater>
<div id="divServiceInfo" runat="server">
	Wrapped services running: <asp:Label id="FDServicesRunning" runat="server"></asp:Label><br>
	Wrapped services stopped: <asp:Label id="FDServicesStopped" runat="server"></asp:Label><br>
	Services running: <asp:Label id="ServicesRunning" runat="server"></asp:Label><br>
	Services stopped: <asp:Label id="ServicesStopped" runat="server"></asp:Label>
</div>
