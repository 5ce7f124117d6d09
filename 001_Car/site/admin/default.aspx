<%@ Page Language="C#" MasterPageFile="Admin.Master" Inherits="Vote.Admin.Default" Title="系统管理" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>版本：<asp:Label ID="lt_copyright" runat="server" /></p>
<p>路径：<asp:Label ID="lb_path" runat="server" /></p>
</asp:Content>
