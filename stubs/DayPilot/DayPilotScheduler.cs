// Stands in for the third-party DayPilotScheduler Web Forms control: a table of its resources (rows)
// and the hours of Days days from StartDate (columns) with the events of its data source.
// It raises Command on a postback to it with the argument "refresh" or "navigate:yyyy-MM-dd".
using System;
using System.Collections;
using System.Globalization;
using System.Web;
using System.Web.UI;
using DayPilot.Json;
using DayPilot.Web.Ui.Events;
using DayPilot.Web.Ui.Events.Scheduler;

namespace DayPilot.Web.Ui
{
    public class DayPilotScheduler : DayPilotControl, IPostBackEventHandler
    {
        public string DataResourceField { get; set; }
        public event CommandEventHandler Command;

        protected override string ResourceField { get { return DataResourceField; } }

        public int Days
        {
            get { return ViewState["Days"] == null ? 1 : (int)ViewState["Days"]; }
            set { ViewState["Days"] = value; }
        }

        public int BusinessBeginsHour
        {
            get { return ViewState["BusinessBeginsHour"] == null ? 9 : (int)ViewState["BusinessBeginsHour"]; }
            set { ViewState["BusinessBeginsHour"] = value; }
        }

        public int BusinessEndsHour
        {
            get { return ViewState["BusinessEndsHour"] == null ? 18 : (int)ViewState["BusinessEndsHour"]; }
            set { ViewState["BusinessEndsHour"] = value; }
        }

        // false: only the business hours are shown
        public bool ShowNonBusiness
        {
            get { return ViewState["ShowNonBusiness"] == null || (bool)ViewState["ShowNonBusiness"]; }
            set { ViewState["ShowNonBusiness"] = value; }
        }

        public ResourceCollection Resources
        {
            get
            {
                if (ViewState["Resources"] == null)
                {
                    ViewState["Resources"] = new ArrayList();
                }
                return new ResourceCollection((ArrayList)ViewState["Resources"]);
            }
        }

        // the page is rendered anew on every postback, so there is nothing to send
        public void Update()
        {
        }

        public void RaisePostBackEvent(string eventArgument)
        {
            string[] parts = eventArgument.Split(':');
            JsonData data = new JsonData();
            if (parts.Length > 1)
            {
                data["start"] = new JsonData(DateTime.ParseExact(parts[1], "yyyy-MM-dd", CultureInfo.InvariantCulture));
            }
            if (Command != null)
            {
                Command(this, new CommandEventArgs(parts[0], data));
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            int first = ShowNonBusiness ? 0 : BusinessBeginsHour, last = ShowNonBusiness ? 24 : BusinessEndsHour;
            writer.Write("<table id=\"{0}\" border=\"1\"><tr><th rowspan=\"2\"></th>", ClientID);
            for (int d = 0; d < Days; d++)
            {
                writer.Write("<th colspan=\"{0}\">{1:yyyy-MM-dd}</th>", last - first, StartDate.AddDays(d));
            }
            writer.Write("</tr><tr>");
            for (int d = 0; d < Days; d++)
            {
                for (int h = first; h < last; h++)
                {
                    writer.Write("<th>{0}</th>", h);
                }
            }
            writer.Write("</tr>");
            foreach (Pair resource in Resources.List)
            {
                writer.Write("<tr><th>{0}</th>", HttpUtility.HtmlEncode((string)resource.First));
                DateTime prevEnd = DateTime.MinValue;
                for (int d = 0; d < Days; d++)
                {
                    for (int h = first; h < last; h++)
                    {
                        DateTime from = StartDate.Date.AddDays(d).AddHours(h);
                        writer.Write("<td>");
                        RenderSlot(writer, from, from.AddHours(1), prevEnd, (string)resource.Second);
                        writer.Write("</td>");
                        prevEnd = from.AddHours(1);
                    }
                }
                writer.Write("</tr>");
            }
            writer.Write("</table>");
        }
    }

    public class ResourceCollection
    {
        internal readonly ArrayList List;

        internal ResourceCollection(ArrayList list)
        {
            List = list;
        }

        public void Add(string name, string id)
        {
            List.Add(new Pair(name, id));
        }
    }
}
