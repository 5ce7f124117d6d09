<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.drivers_mgr" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<a href="driver_addedit.aspx">添加司机</a>
<asp:GridView ID="gv_list" runat="server" AutoGenerateColumns="false" DataSourceID="sds">
<Columns>
<asp:HyperLinkField DataTextField="displayname" DataNavigateUrlFields="uid" DataNavigateUrlFormatString="driver_addedit.aspx?uid={0}" HeaderText="司机" />
<asp:BoundField DataField="department" HeaderText="部门" /><asp:BoundField DataField="mobile" HeaderText="手机" />
<asp:BoundField DataField="drivercartype" HeaderText="准驾" /><asp:BoundField DataField="to1" HeaderText="驾照有效期" DataFormatString="{0:yyyy-MM-dd}" />
</Columns>
</asp:GridView>
<asp:SqlDataSource ID="sds" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>"
SelectCommand="select users_users.uid, displayname, department, mobile, drivercartype, to1 from users_users left join drivers_info on users_users.uid=drivers_info.duid where users_users.uid in (select uid from users_usersinroles where rolename='Drivers') order by displayname" />
</asp:Content>
