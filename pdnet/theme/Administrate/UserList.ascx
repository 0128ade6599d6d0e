<%@ Control Language="C#" AutoEventWireup="true" Inherits="pd.net.theme.Administrate.UserList" %>
<h2>Users</h2>
<asp:GridView id="gvSvcList" runat="server" AutoGenerateColumns="False" OnRowCommand="gvSvcList_RowCommand">
	<Columns>
		<asp:BoundField HeaderText="E-mail" DataField="UserEmail"></asp:BoundField>
		<asp:BoundField HeaderText="Roles" DataField="Roles"></asp:BoundField>
		<asp:BoundField HeaderText="Services" DataField="Services"></asp:BoundField>
		<asp:ButtonField Text="Edit" CommandName="Edit"></asp:ButtonField>
		<asp:ButtonField Text="Delete" CommandName="Delete"></asp:ButtonField>
	</Columns>
</asp:GridView>
<asp:Button id="btnAddUser" runat="server" Text="Add user" OnClick="btnAddUser_Click"></asp:Button>
