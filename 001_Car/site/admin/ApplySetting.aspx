<%@ Page Language="C#" MasterPageFile="Admin.Master" Inherits="Car.admin.ApplySetting" Title="申请设置" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:CheckBox ID="cb_allow_select_car" runat="server" Text="申请人可以选择车辆" AutoPostBack="true" OnCheckedChanged="cb_allow_select_car_CheckedChanged" />
</asp:Content>
