<%@ Page Language="C#" MasterPageFile="Admin.Master" Inherits="Appform.Admin.Config_Email_EWS" Title="Exchange 邮件设置" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p><asp:CheckBox ID="cb_issendmail" runat="server" Text="发送邮件" /></p>
<p>用户名：<asp:TextBox ID="txt_ews_username" runat="server" /></p>
<p>密码：<asp:TextBox ID="txt_ews_password" runat="server" /></p>
<p>域：<asp:TextBox ID="txt_ews_domain" runat="server" /></p>
<p>发件邮箱：<asp:TextBox ID="txt_ews_mail" runat="server" /></p>
<p>组织者：<asp:TextBox ID="txt_organizer" runat="server" /></p>
<p>Exchange 版本：<asp:DropDownList ID="ddl_ews_exchangeversion" runat="server">
<asp:ListItem>Exchange2007_SP1</asp:ListItem>
<asp:ListItem>Exchange2010</asp:ListItem>
<asp:ListItem>Exchange2010_SP1</asp:ListItem>
<asp:ListItem>Exchange2010_SP2</asp:ListItem>
<asp:ListItem>Exchange2013</asp:ListItem>
</asp:DropDownList></p>
<p>EWS 地址：<asp:TextBox ID="txt_ews_exchangewebservice" runat="server" /></p>
<p><asp:Button ID="Button1" runat="server" Text="保存" OnClick="Button1_Click" /></p>
<p>测试收件人：<asp:TextBox ID="txt_text" runat="server" />
<asp:Button ID="btn_test" runat="server" Text="发送测试邮件" OnClick="btn_test_Click" /></p>
</asp:Content>
