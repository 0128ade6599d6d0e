<%@ Page Language="c#" AutoEventWireup="false" Inherits="pd.net.Logon" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
	<head id="Header1" runat="server">
		<title>Sign on</title>
	</head>
	<body>
		<form id="Form1" method="post" runat="server">
			<asp:Image id="imgLoginTop" runat="server" ImageUrl="~/theme/images/login_top.gif" AlternateText="Sign On"></asp:Image>
			<asp:ValidationSummary id="ValidationSummary1" runat="server"></asp:ValidationSummary>
			<asp:Label id="lblMsg" runat="server" ForeColor="Red"></asp:Label>
			<table>
				<tr>
					<td>E-mail:</td>
					<td><asp:TextBox id="txtEmail" runat="server"></asp:TextBox>
						<asp:RequiredFieldValidator id="valUser" runat="server" ControlToValidate="txtEmail" ErrorMessage="Please enter your e-mail address.">*</asp:RequiredFieldValidator></td>
				</tr>
				<tr>
					<td>Password:</td>
					<td><asp:TextBox id="txtPassword" runat="server" TextMode="Password"></asp:TextBox>
						<asp:RequiredFieldValidator id="valPassword" runat="server" ControlToValidate="txtPassword" ErrorMessage="Please enter your password.">*</asp:RequiredFieldValidator></td>
				</tr>
				<tr>
					<td></td>
					<td><asp:CheckBox id="cbPersist" runat="server" Text="Remember me"></asp:CheckBox></td>
				</tr>
				<tr>
					<td></td>
					<td><asp:Button id="btnSignOn" runat="server" Text="Sign On"></asp:Button></td>
				</tr>
			</table>
			<input id="bPostback" type="hidden" runat="server">
			<asp:Image id="loginBottom" runat="server" ImageUrl="~/theme/images/login_bottom.gif"></asp:Image>
		</form>
	</body>
</html>
