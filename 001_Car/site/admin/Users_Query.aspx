<%@ Page Language="C#" Inherits="Dotnet.Admin.Users_Query" %>
<!DOCTYPE html>
<html>
<head><title>查询用户</title></head>
<body>
<form id="form1" runat="server">
<asp:ListBox ID="lb_lists" runat="server" Rows="15" AutoPostBack="true" OnSelectedIndexChanged="lb_lists_SelectedIndexChanged" />
<p>人数：<asp:Literal ID="lt_number" runat="server" /></p>
<asp:GridView ID="GridView1" runat="server" DataSourceID="SqlDataSource1" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>" OnSelected="SqlDataSource1_Selected" />
</form>
</body>
</html>
