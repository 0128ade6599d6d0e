<%@ Control Language="C#" AutoEventWireup="false" Inherits="pd.net.Administrate.theme.DeleteUser" %>
<h2>Delete user</h2>
<div id="divWait" runat="server">
	Delete the user <asp:Label id="lblUserName" runat="server"></asp:Label>?
	<asp:Button id="btnOk" runat="server" Text="OK"></asp:Button>
	<asp:Button id="btnCancel" runat="server" Text="Cancel"></asp:Button>
</div>
<div id="divSuccess" runat="server">
	The user was deleted. <a href="DeleteUser.aspx?done=1">Back to the users</a>
</div>
<div id="divFailure" runat="server">
	The user could not be deleted. <a href="DeleteUser.aspx?done=1">Back to the users</a>
</div>
