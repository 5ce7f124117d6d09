<%@ Page Language="C#" AutoEventWireup="true" Inherits="Book.Logout" %>
<!DOCTYPE html>
<html>
<head><title>退出</title></head>
<body>
<form id="form1" runat="server">
</form>
</body>
</html>
