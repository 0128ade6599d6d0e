<%@ Control Language="C#" AutoEventWireup="false" Inherits="pd.net.Administrate.theme.EditUser" %>
<h2>Edit user</h2>
<div id="divWait" runat="server">
<table>
	<tr>
		<td>E-mail:</td>
		<td><asp:TextBox id="txtUserEmail" runat="server"></asp:TextBox></td>
	</tr>
	<tr>
		<td>Password:</td>
		<td><asp:TextBox id="txtPassword" runat="server" TextMode="Password"></asp:TextBox></td>
	</tr>
	<tr>
		<td>Roles:</td>
		<td><asp:CheckBox id="cbAdmin" runat="server" Text="Admin" AutoPostBack="True"></asp:CheckBox>
			<asp:CheckBox id="cbUser" runat="server" Text="User" Checked="True"></asp:CheckBox></td>
	</tr>
	<tr>
		<td>Services:</td>
		<td><asp:RadioButtonList id="rbServices" runat="server" AutoPostBack="True">
				<asp:ListItem Value="*">All services</asp:ListItem>
				<asp:ListItem Value="list" Selected="True">These services:</asp:ListItem>
			</asp:RadioButtonList>
			<asp:ListBox id="lbServices" runat="server" SelectionMode="Multiple" Rows="8" DataTextField="Key" DataValueField="Value"></asp:ListBox></td>
	</tr>
	<tr>
		<td></td>
		<td><asp:Button id="btnAdd" runat="server" Text="Save"></asp:Button></td>
	</tr>
</table>
</div>
<div id="divSuccess" runat="server">
	The user was saved. <a href="EditUser.aspx?done=1">Back to the users</a>
</div>
<div id="divFailure" runat="server">
	The user could not be saved. <a href="EditUser.aspx?done=1">Back to the users</a>
</div>
