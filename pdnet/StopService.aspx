<%@ Page Language="c#" AutoEventWireup="false" Inherits="pd.net.StopService" %>
<%@ Register TagPrefix="pd" TagName="Header" Src="~/theme/Header.ascx" %>
<%@ Register TagPrefix="pd" TagName="Body" Src="~/theme/Body.ascx" %>
<%@ Register TagPrefix="pd" TagName="Trailer" Src="~/theme/Trailer.ascx" %>
<%@ Register TagPrefix="pd" TagName="StopService" Src="~/theme/StopService.ascx" %>
<!DOCTYPE HTML PUBLIC "-//W3C//DTD HTML 4.0 Transitional//EN">
<html>
	<head id="Header1" runat="server">
		<title>Services</title>
	</head>
	<body>
		<form id="frmCore" method="post" runat="server">
			<pd:Header id="cHeader" runat="server"></pd:Header>
			<table>
				<tr>
					<td valign="top"><pd:Body id="cBody" runat="server"></pd:Body></td>
					<td valign="top"><pd:StopService id="StopService1" runat="server"></pd:StopService></td>
				</tr>
			</table>
			<pd:Trailer id="cTrailer" runat="server"></pd:Trailer>
		</form>
	</body>
</html>
