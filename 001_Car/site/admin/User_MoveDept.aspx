<%@ Page Language="C#" Inherits="Dotnet.Admin.User_MoveDept" %>
<!DOCTYPE html>
<html>
<head><title>移动部门</title></head>
<body>
<form id="form1" runat="server">
<p>移到部门：<asp:DropDownList ID="ddl_dept" runat="server" />
<asp:Button ID="Button1" runat="server" Text="确定" OnClick="update_Click" /></p>
</form>
</body>
</html>
