<%@ Page Language="C#" Inherits="Dotnet.Admin.Users_SetRight" %>
<%@ Register Assembly="Car" Namespace="Dotnetcms.Controls" TagPrefix="cc1" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>设置角色</title></head>
<body>
<form id="form1" runat="server">
<p>用户：<asp:Label ID="lbl_username" runat="server" /></p>
<cc1:xMover ID="ctlRoles" runat="server" />
<p><asp:Button ID="Button1" runat="server" Text="更新角色" OnClick="Button1_Click" />
<asp:Button ID="reset" runat="server" Text="重置角色" OnClick="reset_Click" /></p>
</form>
</body>
</html>
