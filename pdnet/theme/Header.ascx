<%@ Control Language="c#" AutoEventWireup="false" Inherits="pd.net.theme.Header" %>
<h1 id="cTitle" runat="server"></h1>
