<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.dayview" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:TextBox ID="txt_day" runat="server" /> <asp:Button ID="go" runat="server" Text="查看" OnClick="go_Click" />
<table id="tbl_cal" runat="server" border="1"></table>
</asp:Content>
