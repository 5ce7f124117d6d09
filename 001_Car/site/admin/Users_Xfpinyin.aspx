<%@ Page Language="C#" Inherits="Dotnet.Admin.Users_Xfpinyin" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server"><title>重建拼音</title></head>
<body>
<form id="form1" runat="server">
<p>按显示名重新计算所有用户的拼音首字母。</p>
<asp:Button ID="btn_fix_pin" runat="server" Text="重建拼音" OnClick="btn_fix_pin_Click" />
</form>
</body>
</html>
