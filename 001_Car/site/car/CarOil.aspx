<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.CarOil" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
车辆 <asp:DropDownList ID="ddl_car" runat="server" /><asp:RequiredFieldValidator ID="rf" runat="server" ControlToValidate="ddl_car" ErrorMessage="*" />
经办人 <asp:TextBox ID="opusername" runat="server" /> 登记日期 <asp:TextBox ID="opdate" runat="server" /><br />
加油日期 <asp:TextBox ID="addoildate" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="addoildate" ErrorMessage="*" />
升数 <asp:TextBox ID="liter" runat="server" /><asp:RequiredFieldValidator ID="rf_liter" runat="server" ControlToValidate="liter" ErrorMessage="*" />
费用 <asp:TextBox ID="fee" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="fee" ErrorMessage="*" />
备注 <asp:TextBox ID="note" runat="server" />
<asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" />
<asp:GridView ID="gv_list" runat="server" DataSourceID="sds" AutoGenerateColumns="false" AllowPaging="true">
<Columns><asp:BoundField DataField="carname" HeaderText="车辆" /><asp:BoundField DataField="addoildate" HeaderText="加油日期" DataFormatString="{0:yyyy-MM-dd}" /><asp:BoundField DataField="liter" HeaderText="升" /><asp:BoundField DataField="fee" HeaderText="费用" /><asp:BoundField DataField="opUserName" HeaderText="经办人" /><asp:BoundField DataField="note" HeaderText="备注" /></Columns>
</asp:GridView>
<asp:SqlDataSource ID="sds" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>" OnSelecting="sds_Selecting"
SelectCommand="select carname, addoildate, liter, fee, opUserName, note from car_oil where (@uid=0 or uid=@uid) order by id desc">
<SelectParameters><asp:Parameter Name="uid" Type="Int32" DefaultValue="0" /></SelectParameters>
</asp:SqlDataSource>
</asp:Content>
