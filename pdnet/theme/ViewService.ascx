<%@ Control Language="c#" AutoEventWireup="false" Inherits="pd.net.theme.ViewService" %>
<asp:Image id="imgTopLeft" runat="server" ImageUrl="~/theme/images/frame_topleft.gif"></asp:Image><asp:Image id="imgTopRight" runat="server" ImageUrl="~/theme/images/frame_topright.gif"></asp:Image><br>
<asp:Image id="imgBodyGradient" runat="server" ImageUrl="~/theme/images/frame_gradient.gif"></asp:Image>
<table>
	<tr>
		<td><asp:Image id="imgSvcLogo" runat="server"></asp:Image></td>
		<td><asp:Label id="txtDisplayName" runat="server"></asp:Label> (<asp:Label id="txtServiceName" runat="server"></asp:Label>)</td>
	</tr>
	<tr>
		<td>State:</td>
		<td><asp:Image id="imgState" runat="server"></asp:Image> <asp:Label id="txtState" runat="server"></asp:Label> <asp:Label id="lblProcessID" runat="server"></asp:Label></td>
	</tr>
	<tr>
		<td>Start mode:</td>
		<td><asp:Label id="txtStartMode" runat="server"></asp:Label></td>
	</tr>
	<tr>
		<td>Account:</td>
		<td><asp:Label id="txtUser" runat="server"></asp:Label></td>
	</tr>
	<tr>
		<td>Description:</td>
		<td><asp:Label id="txtDescription" runat="server"></asp:Label></td>
	</tr>
	<tr>
		<td><div id="divServiceParamsLeft" runat="server">Parameters:</div></td>
		<td><div id="divServiceParamsRight" runat="server">
			<asp:TextBox id="tbxServiceParams" runat="server" Columns="60"></asp:TextBox>
			<asp:Button id="btnServiceParamsUpdate" runat="server" Text="Update" OnClick="btnServiceParamsUpdate_Click"></asp:Button>
			<asp:Label id="lbUpdateResult" runat="server"></asp:Label>
		</div></td>
	</tr>
</table>
<asp:LinkButton id="lbReloadCache" runat="server">Reload</asp:LinkButton>
<asp:Image id="imgBottomLeft" runat="server" ImageUrl="~/theme/images/frame_bottomleft.gif"></asp:Image><asp:Image id="imgSpacer" runat="server" ImageUrl="~/theme/images/frame_spacer.gif"></asp:Image><asp:Image id="imgBottomRight" runat="server" ImageUrl="~/theme/images/frame_bottomright.gif"></asp:Image>
