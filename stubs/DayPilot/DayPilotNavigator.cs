// Stands in for the third-party DayPilotNavigator Web Forms control: the month of StartDate as a table
// of day links (days with events in bold) with links to the previous and next month. Every link posts
// back and raises VisibleRangeChanged; a day also raises the Command "navigate" of the scheduler named
// by BoundDayPilotID.
using System;
using System.Globalization;
using System.Web.UI;
using DayPilot.Web.Ui.Enums;
using DayPilot.Web.Ui.Events.Navigator;

namespace DayPilot.Web.Ui
{
    public class DayPilotNavigator : DayPilotControl, IPostBackEventHandler
    {
        public string BoundDayPilotID { get; set; }
        public event VisibleRangeChangedEventHandler VisibleRangeChanged;

        public WeekStartsEnum WeekStarts
        {
            get { return ViewState["WeekStarts"] == null ? WeekStartsEnum.Sunday : (WeekStartsEnum)ViewState["WeekStarts"]; }
            set { ViewState["WeekStarts"] = value; }
        }

        private DateTime MonthStart
        {
            get { return new DateTime(StartDate.Year, StartDate.Month, 1); }
        }

        // argument: "d" (a day) or "m" (a month) followed by yyyy-MM-dd
        public void RaisePostBackEvent(string eventArgument)
        {
            StartDate = DateTime.ParseExact(eventArgument.Substring(1), "yyyy-MM-dd", CultureInfo.InvariantCulture);
            if (VisibleRangeChanged != null)
            {
                VisibleRangeChanged(this, new VisibleRangeChangedEventArgs());
            }
            DayPilotScheduler bound = BoundDayPilotID == null ? null : NamingContainer.FindControl(BoundDayPilotID) as DayPilotScheduler;
            if (eventArgument[0] == 'd' && bound != null)
            {
                bound.RaisePostBackEvent("navigate:" + eventArgument.Substring(1));
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            DateTime month = MonthStart;
            writer.Write("<table id=\"{0}\"><tr><th>{1}</th><th colspan=\"5\">{2:yyyy-MM}</th><th>{3}</th></tr><tr>",
                ClientID, Link("m", month.AddMonths(-1), "&lt;"), month, Link("m", month.AddMonths(1), "&gt;"));
            DateTime day = month.AddDays(-(((int)month.DayOfWeek - (int)WeekStarts + 7) % 7));
            for (int i = 0; i < 7; i++)
            {
                writer.Write("<th>{0}</th>", day.AddDays(i).DayOfWeek.ToString().Substring(0, 2));
            }
            writer.Write("</tr>");
            for (; day < month.AddMonths(1); day = day.AddDays(7))
            {
                writer.Write("<tr>");
                for (int i = 0; i < 7; i++)
                {
                    DateTime d = day.AddDays(i);
                    string text = d.Day.ToString();
                    foreach (object[] item in Items)
                    {
                        if ((DateTime)item[0] < d.AddDays(1) && (DateTime)item[1] > d)
                        {
                            text = "<b>" + text + "</b>";
                            break;
                        }
                    }
                    writer.Write("<td>{0}</td>", Link("d", d, text));
                }
                writer.Write("</tr>");
            }
            writer.Write("</table>");
        }

        private string Link(string kind, DateTime day, string text)
        {
            return "<a href=\"javascript:" + Page.ClientScript.GetPostBackEventReference(this,
                kind + day.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)) + "\">" + text + "</a>";
        }
    }
}
