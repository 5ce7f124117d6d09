<%@ Page Language="C#" MasterPageFile="Admin.Master" Inherits="Dotnet.Admin.Users_Lists" Title="用户" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<p>姓名：<asp:TextBox ID="txt_username" runat="server" /> 部门：<asp:DropDownList ID="ddl_dept" runat="server" />
<asp:Button ID="btnsearch" runat="server" Text="查询" OnClick="btnsearch_Click" /></p>
<asp:ListView ID="ListView1" runat="server" DataSourceID="SqlDataSource1">
<LayoutTemplate><table><tr><th></th><th>用户名</th><th>显示名</th><th>部门</th><th>邮件</th><th></th></tr>
<tr id="itemPlaceholder" runat="server" /></table></LayoutTemplate>
<ItemTemplate><tr><td><input type="checkbox" name="hf_ids" value='<%# Eval("uid") %>' /></td>
<td><%# Eval("username") %></td><td><%# Eval("displayname") %></td><td><%# Eval("department") %></td><td><%# Eval("email") %></td>
<td><a href='Users_SetRight.aspx?id=<%# Eval("uid") %>'>角色</a> <a href='User_MoveDept.aspx?uids=<%# Eval("uid") %>'>部门</a></td></tr></ItemTemplate>
</asp:ListView>
<asp:DataPager ID="DataPager1" runat="server" PagedControlID="ListView1" PageSize="20">
<Fields><asp:NumericPagerField /></Fields>
</asp:DataPager>
<asp:LinkButton ID="btn_del" runat="server" Text="删除选中" OnClick="btn_del_Click" />
<asp:SqlDataSource ID="SqlDataSource1" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
    SelectCommand="select uid, username, displayname, department, email from users_users where (username like '%'+@name+'%' or displayname like '%'+@name+'%') and (@dept='' or department=@dept) order by uid">
<SelectParameters>
<asp:ControlParameter Name="name" ControlID="txt_username" PropertyName="Text" Type="String" ConvertEmptyStringToNull="false" />
<asp:ControlParameter Name="dept" ControlID="ddl_dept" PropertyName="SelectedValue" Type="String" ConvertEmptyStringToNull="false" />
</SelectParameters>
</asp:SqlDataSource>
</asp:Content>
