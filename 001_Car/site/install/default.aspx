<%@ Page Language="C#" AutoEventWireup="true" EnableSessionState="False" Inherits="Helpdesk.Install._Default" %>
<!DOCTYPE html>
<html>
<head><title>安装</title></head>
<body>
<form id="form1" runat="server">
  数据库服务器 <asp:TextBox ID="svr" runat="server" /><br />
  数据库名 <asp:TextBox ID="db" runat="server" /><br />
  用户名 <asp:TextBox ID="uid" runat="server" /><br />
  密码 <asp:TextBox ID="pwd" runat="server" /><br />
  <asp:Button ID="Button1" runat="server" Text="安装" OnClick="Button1_Click" />
</form>
</body>
</html>
