<%@ Page Language="C#" Inherits="Car.admin.UserTb" %>
<!DOCTYPE html>
<html>
<head><title>同步用户</title></head>
<body>
<form id="form1" runat="server">
<p>从 appform 数据库复制用户和角色。</p>
<asp:Button ID="tb_user" runat="server" Text="同步用户" OnClick="tb_user_Click" />
<asp:Button ID="btn_role" runat="server" Text="同步角色" OnClick="btn_role_Click" />
</form>
</body>
</html>
