// Stands in for the common data binding of the third-party DayPilot Web Forms controls:
// reads start, end, text, id (and resource) of each row of DataSource and renders them in table cells.
using System;
using System.Collections;
using System.Data;
using System.Web;
using System.Web.UI;

namespace DayPilot.Web.Ui
{
    public abstract class DayPilotControl : Control
    {
        public object DataSource { get; set; }
        public string DataStartField { get; set; }
        public string DataEndField { get; set; }
        public string DataTextField { get; set; }
        public string DataIdField { get; set; }

        public DateTime StartDate
        {
            get { return ViewState["StartDate"] == null ? DateTime.Today : (DateTime)ViewState["StartDate"]; }
            set { ViewState["StartDate"] = value; }
        }

        protected virtual string ResourceField { get { return null; } }

        // each item: object[] { start, end, text, id, resource }, kept in view state for postbacks that do not bind
        protected ArrayList Items
        {
            get { return (ArrayList)ViewState["Items"] ?? new ArrayList(); }
        }

        public override void DataBind()
        {
            base.DataBind();
            ArrayList items = new ArrayList();
            IEnumerable rows = DataSource is DataSet ? ((DataSet)DataSource).Tables[0].DefaultView
                : DataSource is DataTable ? ((DataTable)DataSource).DefaultView : DataSource as IEnumerable;
            if (rows != null)
            {
                foreach (object row in rows)
                {
                    items.Add(new object[] {
                        Convert.ToDateTime(DataBinder.Eval(row, DataStartField)),
                        Convert.ToDateTime(DataBinder.Eval(row, DataEndField)),
                        Field(row, DataTextField), Field(row, DataIdField), Field(row, ResourceField) });
                }
            }
            ViewState["Items"] = items;
        }

        private static string Field(object row, string field)
        {
            return string.IsNullOrEmpty(field) ? null : Convert.ToString(DataBinder.Eval(row, field));
        }

        // writes the events in [from, to) (of one resource, if given); the text only in an event's first
        // rendered slot, "|" in the following ones (prevEnd: end of the slot rendered before, or MinValue)
        protected void RenderSlot(HtmlTextWriter writer, DateTime from, DateTime to, DateTime prevEnd, string resource)
        {
            foreach (object[] item in Items)
            {
                DateTime start = (DateTime)item[0], end = (DateTime)item[1];
                if (start >= to || end <= from || (resource != null && resource != (string)item[4]))
                {
                    continue;
                }
                writer.Write("<div data-id=\"{0}\" title=\"{1:yyyy-MM-dd HH:mm} - {2:yyyy-MM-dd HH:mm}\">{3}</div>",
                    HttpUtility.HtmlAttributeEncode((string)item[3]), start, end,
                    start >= prevEnd ? HttpUtility.HtmlEncode((string)item[2]) : "|");
            }
        }
    }
}
