<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.CarList" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<a href="car_addedit.aspx">添加车辆</a>
<asp:GridView ID="gv_drivers" runat="server" AutoGenerateColumns="false">
<Columns>
<asp:HyperLinkField DataTextField="carname" DataNavigateUrlFields="id" DataNavigateUrlFormatString="car_addedit.aspx?id={0}" HeaderText="车辆" />
<asp:BoundField DataField="carnum" HeaderText="车牌" /><asp:BoundField DataField="num" HeaderText="座位" />
<asp:BoundField DataField="status" HeaderText="状态" /><asp:BoundField DataField="color" HeaderText="颜色" />
<asp:BoundField DataField="dusername" HeaderText="司机" /><asp:BoundField DataField="mobile" HeaderText="手机" />
<asp:BoundField DataField="drivercartype" HeaderText="准驾" /><asp:BoundField DataField="note" HeaderText="备注" />
</Columns>
</asp:GridView>
</asp:Content>
