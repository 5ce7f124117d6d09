<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.CarOil_Reporting" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:DropDownList ID="ddl_year" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_year_SelectedIndexChanged" />
<asp:DropDownList ID="ddl_month" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_year_SelectedIndexChanged" />
<h3><asp:Label ID="lbl_title" runat="server" /></h3>
<table border="1">
<tr><th>序号</th><th>车辆</th><th>车牌</th><th>司机</th><th>上月里程</th><th>本月里程</th><th>行驶公里</th><th>加油升数</th><th>油费</th><th>升/公里</th><th>元/公里</th></tr>
<asp:Literal ID="lt_rows" runat="server" />
</table>
</asp:Content>
