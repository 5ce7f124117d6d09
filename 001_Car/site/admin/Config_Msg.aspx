<%@ Page Language="C#" MasterPageFile="Admin.Master" Inherits="Helpdesk.Admin.Config_Msg" Title="短信设置" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p><asp:CheckBox ID="cb_issendmsg" runat="server" Text="发送短信" /></p>
<p>账号：<asp:TextBox ID="txt_username" runat="server" /></p>
<p>密码：<asp:TextBox ID="txt_pwd" runat="server" /></p>
<p>网关地址：<asp:TextBox ID="txt_url" runat="server" /></p>
<p><asp:Button ID="save" runat="server" Text="保存" OnClick="save_Click" /></p>
<p>测试手机号：<asp:TextBox ID="txt_testemail" runat="server" />
<asp:Button ID="test" runat="server" Text="发送测试短信" OnClick="test_Click" /></p>
</asp:Content>
