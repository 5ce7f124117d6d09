<%@ Page Language="C#" AutoEventWireup="true" Inherits="Book.Login" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>登录</title></head>
<body>
<form id="form1" runat="server">
  用户名 <asp:TextBox ID="txt_username" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="txt_username" ErrorMessage="*" /><br />
  密码 <asp:TextBox ID="txt_pwd" runat="server" TextMode="Password" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator3" runat="server" ControlToValidate="txt_pwd" ErrorMessage="*" /><br />
  <asp:Button ID="Button1" runat="server" Text="登录" OnClick="Button1_Click" />
  <a href="getpassword.aspx">忘记密码</a>
</form>
</body>
</html>
