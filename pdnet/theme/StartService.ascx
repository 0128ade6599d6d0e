<%@ Control Language="c#" AutoEventWireup="false" Inherits="pd.net.theme.StartService" %>
<asp:Image id="imgTopLeft" runat="server" ImageUrl="~/theme/images/frame_topleft.gif"></asp:Image><asp:Image id="imgTopRight" runat="server" ImageUrl="~/theme/images/frame_topright.gif"></asp:Image><br>
<asp:Image id="imgBodyGradient" runat="server" ImageUrl="~/theme/images/frame_gradient.gif"></asp:Image>
<div id="divWait" runat="server">
	Please wait: the service is being started...
	<a href="StartService.aspx?now=1">Continue</a>
	<script type="text/javascript">location.replace("StartService.aspx?now=1");</script>
</div>
<div id="divSuccess" runat="server">
	The service was started. <a href="StartService.aspx?done=1">Back to the service</a>
</div>
<div id="divFailure" runat="server">
	The service could not be started. <a href="StartService.aspx?done=1">Back to the service</a>
</div>
<asp:Image id="imgBottomLeft" runat="server" ImageUrl="~/theme/images/frame_bottomleft.gif"></asp:Image><asp:Image id="imgSpacer" runat="server" ImageUrl="~/theme/images/frame_spacer.gif"></asp:Image><asp:Image id="imgBottomRight" runat="server" ImageUrl="~/theme/images/frame_bottomright.gif"></asp:Image>
