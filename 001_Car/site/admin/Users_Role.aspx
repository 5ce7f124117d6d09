<%@ Page Language="C#" MasterPageFile="Admin.Master" Inherits="Dotnet.Admin.Users_Role" Title="角色" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>角色名：<asp:TextBox ID="txt_catname" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="txt_catname" ErrorMessage="请输入角色名" />
<asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" /></p>
<asp:GridView ID="RoleList" runat="server" DataSourceID="SqlDataSource1" AutoGenerateColumns="false">
<Columns>
<asp:TemplateField><ItemTemplate><input type="checkbox" name="hf_ids" value='<%# Eval("id") %>' /></ItemTemplate></asp:TemplateField>
<asp:BoundField DataField="rolename" HeaderText="角色" />
</Columns>
</asp:GridView>
<asp:LinkButton ID="lb_delete" runat="server" Text="删除选中" CausesValidation="false" OnClick="lb_delete_Click" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
    SelectCommand="select id, rolename from users_roles order by rolename" />
</asp:Content>
