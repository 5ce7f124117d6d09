namespace Car.Car
{
    public partial class CarStatus
    {
        protected global::System.Web.UI.WebControls.TextBox txt_day;
        protected global::System.Web.UI.WebControls.Button btn_search;
        protected global::System.Web.UI.WebControls.ListBox ddl_car;
        protected global::DayPilot.Web.Ui.DayPilotCalendar cal;
    }
}
