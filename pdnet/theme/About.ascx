<%@ Control Language="c#" AutoEventWireup="false" Inherits="pd.net.theme.About" %>
<asp:Image id="imgTopLeft" runat="server" ImageUrl="~/theme/images/frame_topleft.gif"></asp:Image><asp:Image id="imgTopRight" runat="server" ImageUrl="~/theme/images/frame_topright.gif"></asp:Image><br>
<asp:Image id="imgBodyGradient1" runat="server" ImageUrl="~/theme/images/frame_gradient.gif"></asp:Image>
<h2>About</h2>
<p>A web panel to view, start, stop and restart the services of this computer.</p>
<asp:Image id="Image1" runat="server" ImageUrl="~/theme/images/about1.gif"></asp:Image>
<asp:Image id="Image2" runat="server" ImageUrl="~/theme/images/about2.gif"></asp:Image>
<asp:Image id="Image3" runat="server" ImageUrl="~/theme/images/about3.gif"></asp:Image>
<asp:Image id="Image4" runat="server" ImageUrl="~/theme/images/about4.gif"></asp:Image>
<asp:Image id="Image5" runat="server" ImageUrl="~/theme/images/about5.gif"></asp:Image><br>
<asp:Image id="imgBodyGradient" runat="server" ImageUrl="~/theme/images/frame_gradient.gif"></asp:Image>
<asp:Image id="imgBottomLeft" runat="server" ImageUrl="~/theme/images/frame_bottomleft.gif"></asp:Image><asp:Image id="imgSpacer" runat="server" ImageUrl="~/theme/images/frame_spacer.gif"></asp:Image><asp:Image id="imgBottomRight" runat="server" ImageUrl="~/theme/images/frame_bottomright.gif"></asp:Image>
