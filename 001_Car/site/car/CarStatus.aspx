<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.CarStatus" %>
<%@ Register Assembly="DayPilot" Namespace="DayPilot.Web.Ui" TagPrefix="DayPilot" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<asp:TextBox ID="txt_day" runat="server" /> <asp:Button ID="btn_search" runat="server" Text="查看" OnClick="btn_search_Click" />
<asp:ListBox ID="ddl_car" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ddl_car_SelectedIndexChanged" />
<DayPilot:DayPilotCalendar ID="cal" runat="server" DataStartField="begintime" DataEndField="endtime" DataTextField="reason" DataIdField="id" />
</asp:Content>
