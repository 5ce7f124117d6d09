namespace Car.Car
{
    public partial class DailyView
    {
        protected global::DayPilot.Web.Ui.DayPilotScheduler DayPilotScheduler1;
        protected global::DayPilot.Web.Ui.DayPilotNavigator DayPilotNavigator1;
    }
}
