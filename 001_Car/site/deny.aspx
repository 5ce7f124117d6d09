<%@ Page Language="C#" AutoEventWireup="true" Inherits="Vote.deny" %>
<!DOCTYPE html>
<html>
<head><title>没有权限</title></head>
<body>
<form id="form1" runat="server">
  您没有权限访问该页面。 <a href="login.aspx">登录</a>
</form>
</body>
</html>
