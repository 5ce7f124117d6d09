<%@ Page Language="C#" MasterPageFile="Admin.Master" Inherits="Helpdesk.Admin.Setting_Tool" Title="维护" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p><asp:Button ID="btn_back" runat="server" Text="备份数据库" OnClick="btn_back_ext_Click" /></p>
<p><asp:Button ID="btn_del" runat="server" Text="清空数据（保留 keep_db.txt 中的表）" OnClick="btn_del_ext_Click" /></p>
<p><asp:Button ID="btn_install" runat="server" Text="运行安装脚本" OnClick="btn_install_ext_Click" /></p>
<p><asp:Button ID="btn_clear" runat="server" Text="清空临时文件" OnClick="btn_clear_ext_Click" /></p>
</asp:Content>
