<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.CarMaintain" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
车辆 <asp:DropDownList ID="ddl_car" runat="server" /><asp:RequiredFieldValidator ID="rf" runat="server" ControlToValidate="ddl_car" ErrorMessage="*" />
经办人 <asp:TextBox ID="opusername" runat="server" /> 登记日期 <asp:TextBox ID="opdate" runat="server" /><br />
日期 <asp:TextBox ID="maintaindate" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator2" runat="server" ControlToValidate="maintaindate" ErrorMessage="*" />
<asp:RadioButtonList ID="types" runat="server" RepeatDirection="Horizontal" RepeatLayout="Flow"><asp:ListItem>保养</asp:ListItem><asp:ListItem>维修</asp:ListItem><asp:ListItem>其他</asp:ListItem></asp:RadioButtonList>
费用 <asp:TextBox ID="fee" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="fee" ErrorMessage="*" />
备注 <asp:TextBox ID="note" runat="server" /><asp:RequiredFieldValidator ID="RequiredFieldValidator43" runat="server" ControlToValidate="note" ErrorMessage="*" />
<asp:Button ID="btn_add" runat="server" Text="添加" OnClick="btn_add_Click" />
<asp:GridView ID="gv_list" runat="server" DataSourceID="sds" AutoGenerateColumns="false" AllowPaging="true">
<Columns><asp:BoundField DataField="carname" HeaderText="车辆" /><asp:BoundField DataField="maintaindate" HeaderText="日期" DataFormatString="{0:yyyy-MM-dd}" /><asp:BoundField DataField="types" HeaderText="类型" /><asp:BoundField DataField="fee" HeaderText="费用" /><asp:BoundField DataField="opUserName" HeaderText="经办人" /><asp:BoundField DataField="note" HeaderText="备注" /></Columns>
</asp:GridView>
<asp:SqlDataSource ID="sds" runat="server" ConnectionString="<%$ ConnectionStrings:connectionString %>" OnSelecting="sds_Selecting"
SelectCommand="select carname, maintaindate, types, fee, opUserName, note from car_maintain where (@uid=0 or uid=@uid) order by id desc">
<SelectParameters><asp:Parameter Name="uid" Type="Int32" DefaultValue="0" /></SelectParameters>
</asp:SqlDataSource>
</asp:Content>
