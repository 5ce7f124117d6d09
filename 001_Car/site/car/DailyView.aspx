<%@ Page Language="C#" MasterPageFile="car.Master" Inherits="Car.Car.DailyView" %>
<%@ Register Assembly="DayPilot" Namespace="DayPilot.Web.Ui" TagPrefix="DayPilot" %>
<asp:Content ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
<DayPilot:DayPilotNavigator ID="DayPilotNavigator1" runat="server" BoundDayPilotID="DayPilotScheduler1" DataStartField="begintime" DataEndField="endtime" DataTextField="title" DataIdField="id" OnVisibleRangeChanged="DayPilotNavigator1_VisibleRangeChanged" />
<DayPilot:DayPilotScheduler ID="DayPilotScheduler1" runat="server" DataStartField="begintime" DataEndField="endtime" DataTextField="title" DataIdField="id" DataResourceField="carid" OnCommand="DayPilotCalendar1_Command" />
</asp:Content>
