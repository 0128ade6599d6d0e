<%@ Control Language="c#" AutoEventWireup="false" Inherits="pd.net.theme.theme_Trailer" %>
<hr>
