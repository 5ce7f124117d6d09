<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car._default" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<table>
<tr><td><a href="newcar.aspx">申请用车</a> <a href="mycar.aspx">我的申请</a> <a href="CarStatus.aspx">车辆状态</a></td></tr>
<tr id="tr_driver" runat="server" visible="false"><td><a href="Search.aspx">出车查询</a> <a href="CarOil.aspx">加油记录</a> <a href="CarMaintain.aspx">维修保养</a></td></tr>
</table>
</asp:Content>
