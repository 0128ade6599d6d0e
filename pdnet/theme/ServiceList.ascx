<%@ Control Language="c#" AutoEventWireup="true" Inherits="pd.net.theme.ServiceList" %>
<asp:Image id="imgTopLeft" runat="server" ImageUrl="~/theme/images/frame_topleft.gif"></asp:Image><asp:Image id="imgTopRight" runat="server" ImageUrl="~/theme/images/frame_topright.gif"></asp:Image><br>
<asp:Image id="imgBodyGradient" runat="server" ImageUrl="~/theme/images/frame_gradient.gif"></asp:Image>
<asp:GridView id="gvSvcList" runat="server" AutoGenerateColumns="False" AllowSorting="True" DataKeyNames="Running"
	OnSorting="gvSvcList_Sorting" OnRowCommand="gvSvcList_RowCommand" OnRowCreated="gvSvcList_RowCreated">
	<SelectedRowStyle CssClass="selected" BackColor="#FFE8A0"></SelectedRowStyle>
	<Columns>
		<asp:TemplateField>
			<ItemTemplate><asp:Image runat="server" ImageUrl='<%# GetImageUrl(GetServiceImage(Eval("PathName"))) %>'></asp:Image></ItemTemplate>
		</asp:TemplateField>
		<asp:ButtonField HeaderText="Service" DataTextField="DisplayName" CommandName="Select" SortExpression="DisplayName"></asp:ButtonField>
		<asp:TemplateField HeaderText="State" SortExpression="State">
			<ItemTemplate><asp:Image runat="server" ImageUrl='<%# MakeUrl(Eval("State")) %>' AlternateText='<%# Eval("State") %>'></asp:Image></ItemTemplate>
		</asp:TemplateField>
		<asp:BoundField HeaderText="Start mode" DataField="StartMode" SortExpression="StartMode"></asp:BoundField>
		<asp:TemplateField HeaderText="Process ID" SortExpression="ProcessID">
			<ItemTemplate><%# CleanProcessID(Eval("ProcessID")) %></ItemTemplate>
		</asp:TemplateField>
		<asp:BoundField HeaderText="Account" DataField="StartName" SortExpression="StartName"></asp:BoundField>
		<asp:ButtonField Text="View" CommandName="View"></asp:ButtonField>
	</Columns>
</asp:GridView>
<asp:Image id="imgBottomLeft" runat="server" ImageUrl="~/theme/images/frame_bottomleft.gif"></asp:Image><asp:Image id="imgSpacer" runat="server" ImageUrl="~/theme/images/frame_spacer.gif"></asp:Image><asp:Image id="imgBottomRight" runat="server" ImageUrl="~/theme/images/frame_bottomright.gif"></asp:Image>
