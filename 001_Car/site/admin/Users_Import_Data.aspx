<%@ Page Language="C#" Inherits="Dotnet.Admin.Users_Import_Data" %>
<!DOCTYPE html>
<html>
<head><title>导入用户</title></head>
<body>
<form id="form1" runat="server">
<asp:HiddenField ID="hf_tablename" runat="server" />
<h3><asp:Label ID="lbl_title" runat="server" /></h3>
<p>Excel 文件（首行列名：用户名、密码、显示名、员工号、电话、传真、邮件、职务、部门、私人手机、性别、公司组织、自我简介）：</p>
<p><asp:FileUpload ID="FileUpload1" runat="server" /></p>
<p><asp:CheckBox ID="cb_del" runat="server" Text="导入前清空所有用户" /></p>
<asp:Button ID="Button1" runat="server" Text="导入" OnClick="Button1_Click" />
<asp:Button ID="Button2" runat="server" Text="取消" />
</form>
</body>
</html>
