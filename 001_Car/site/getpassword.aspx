<%@ Page Language="C#" AutoEventWireup="true" Inherits="Worklog.getpassword" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>找回密码</title></head>
<body>
<form id="form1" runat="server">
  邮件 <asp:TextBox ID="myemail" runat="server" />
  <asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="myemail" ErrorMessage="*" />
  <asp:RegularExpressionValidator ID="RegularExpressionValidator1" runat="server" ControlToValidate="myemail" ValidationExpression="\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*" ErrorMessage="邮件格式不正确" /><br />
  <asp:Button ID="btn_getpassword" runat="server" Text="发送" OnClick="btn_getpassword_Click" />
</form>
</body>
</html>
