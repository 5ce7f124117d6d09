/*
 * Shows car bookings on a DayPilot scheduler, with one resource row per car, beside a DayPilot
 * navigator calendar. On the first request it sets business hours, loads the cars as resources,
 * queries bookings from the scheduler's start date and keeps the result in Session["Day"]. Both
 * controls bind to that session table. Later navigator range changes reuse the cached table. The
 * "refresh" and "navigate" commands query again, store a fresh table, rebind both controls and
 * call Update so the scheduler redraws.
 */
using System;
using System.Data;
using DayPilot.Web.Ui;
using DayPilot.Web.Ui.Events;
using DNHelper;
using DayPilot.Web.Ui.Events.Scheduler;

namespace Car.Car
{
    public partial class DailyView : System.Web.UI.Page
    {
        /// <summary>
        /// Set only after a query, and lives for this request only; Session["Day"] is what carries
        /// the bookings across postbacks.
        /// </summary>
        DataTable table;

        protected void Page_Load(object sender, EventArgs e)
        {
            // Sets the page culture so dates and day names in the controls use Chinese formatting.
            Culture = "zh-cn";
            if (!IsPostBack)
            {
                InitView(System.DateTime.Today);
                // Resources are added before the data is bound, so the scheduler already has its
                // car rows when the bookings arrive.
                loadResources();

                // The range comes from the scheduler's own StartDate and Days, so the first query
                // covers whatever span the control is set to show.
                Session["Day"] = GetData(DayPilotScheduler1.StartDate, DayPilotScheduler1.Days);
                table = (DataTable)Session["Day"];

                DayPilotNavigator1.WeekStarts = DayPilot.Web.Ui.Enums.WeekStartsEnum.Monday;

                DayPilotNavigator1.DataSource = Session["Day"];
                DayPilotScheduler1.DataSource = Session["Day"];

                DayPilotNavigator1.DataBind();
                DayPilotScheduler1.DataBind();
            }
        }
        /// <summary>
        /// Rebinds from the cached table without a new query, so the navigator shows only bookings
        /// from the range last fetched.
        /// </summary>
        protected void DayPilotNavigator1_VisibleRangeChanged(object sender, EventArgs e)
        {
            DayPilotNavigator1.DataSource = Session["Day"];
            DayPilotNavigator1.DataBind();
        }
        
        /// <summary>
        /// Keeps bookings whose begintime is at or after start and whose process is neither 2 nor
        /// 4. Delete writes those two values when a booking is cancelled. reason is aliased to
        /// title for the scheduler.
        /// </summary>
        private DataTable GetData(DateTime start, int days)
        {
            string sqlstart = start.ToString("yyyy-MM-dd HH:mm:ss");
            string sqlend = start.AddDays(days).ToString("yyyy-MM-dd HH:mm:ss");
            string strsql = "";
            strsql = " select    reason AS title, carid , id  ,begintime, endtime   from car_booklists  WHERE   begintime>='" + sqlstart + "' and process<>'2' and process<>'4'    ";

            return DBHelper.Instance.ExeDataSet(strsql).Tables[0];
        }
        /// <summary>
        /// Adds one scheduler resource per car, using carname as the label and the car id, as text,
        /// as its value.
        /// </summary>
        private void loadResources()
        {
            DataTable dt = DBHelper.Instance.ExeDataSet(" select id,carname from car_lists ").Tables[0];
            foreach (DataRow dr in dt.Rows)
            {
                // The direct cast to string throws InvalidCastException if carname is DBNull.
                String name = (string)dr["carname"];
                String id = dr["id"].ToString();
                DayPilotScheduler1.Resources.Add(name, id);
            }
        }
        /// <summary>
        /// Same behaviour as the plain EventArgs overload: it rebinds the navigator from the
        /// session table without querying.
        /// </summary>
        protected void DayPilotNavigator1_VisibleRangeChanged(object sender, DayPilot.Web.Ui.Events.Navigator.VisibleRangeChangedEventArgs e)
        {
            DayPilotNavigator1.DataSource = Session["Day"];
            DayPilotNavigator1.DataBind();
        }
        public void InitView(DateTime dt)
        {
            // Both branches apply the same settings: business hours 7 to 20, with non-business
            // hours still displayed. The result therefore does not depend on dt.
            if (dt.DayOfWeek == DayOfWeek.Saturday || dt.DayOfWeek == DayOfWeek.Saturday)
            {
                DayPilotScheduler1.BusinessBeginsHour = 7;
                DayPilotScheduler1.BusinessEndsHour = 20;
                DayPilotScheduler1.ShowNonBusiness = true;
            }
            else
            {
                DayPilotScheduler1.BusinessBeginsHour = 7;
                DayPilotScheduler1.BusinessEndsHour = 20;
                DayPilotScheduler1.ShowNonBusiness = true;
            }
        }
        

        protected void DayPilotCalendar1_Command(object sender, CommandEventArgs e)
        {
            // "refresh" queries again from the current StartDate. "navigate" queries from the date
            // the client sends and then moves StartDate there. Any other command is ignored.
            switch (e.Command)
            {
                case "refresh":
                    Session["Day"] = GetData(DayPilotScheduler1.StartDate, DayPilotScheduler1.Days);
                    table = (DataTable)Session["Day"];
                    DayPilotNavigator1.DataSource = Session["Day"];
                    DayPilotScheduler1.DataSource = Session["Day"];
                    DayPilotNavigator1.DataBind();
                    DayPilotScheduler1.DataBind();
                    // Update sends the changed scheduler back to the client, so it redraws without
                    // a full page reload.
                    DayPilotScheduler1.Update();
                    break;
                case "navigate":
                    // The cast throws if the client sends no "start" value or a value that is not
                    // a date.
                    DateTime start = (DateTime)e.Data["start"];
                    InitView(start);
                    Session["Day"] = GetData(start, DayPilotScheduler1.Days);
                    // StartDate is moved after the query, which uses start directly, so the order
                    // of these two lines does not change the data fetched.
                    DayPilotScheduler1.StartDate = start;
                    DayPilotNavigator1.DataSource = Session["Day"];
                    DayPilotScheduler1.DataSource = Session["Day"];
                    DayPilotNavigator1.DataBind();
                    DayPilotScheduler1.DataBind();
                    DayPilotScheduler1.Update();
                    
                    break;
                default:
                    break;
            }
        }
    }
}
