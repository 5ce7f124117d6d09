// Stands in for the third-party DayPilotCalendar Web Forms control: a table of the hours (rows)
// of Days days from StartDate (columns) with the events of its data source.
using System;
using System.Web.UI;

namespace DayPilot.Web.Ui
{
    public class DayPilotCalendar : DayPilotControl
    {
        public int Days
        {
            get { return ViewState["Days"] == null ? 1 : (int)ViewState["Days"]; }
            set { ViewState["Days"] = value; }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            writer.Write("<table id=\"{0}\" border=\"1\"><tr><th></th>", ClientID);
            for (int d = 0; d < Days; d++)
            {
                writer.Write("<th>{0:yyyy-MM-dd}</th>", StartDate.AddDays(d));
            }
            writer.Write("</tr>");
            for (int h = 0; h < 24; h++)
            {
                writer.Write("<tr><th>{0}:00</th>", h);
                for (int d = 0; d < Days; d++)
                {
                    DateTime from = StartDate.Date.AddDays(d).AddHours(h);
                    writer.Write("<td>");
                    RenderSlot(writer, from, from.AddHours(1), h == 0 ? DateTime.MinValue : from, null);
                    writer.Write("</td>");
                }
                writer.Write("</tr>");
            }
            writer.Write("</table>");
        }
    }
}
