/*
 * Draws a one-day occupancy grid for all cars as a table built on the server. Bind loads the car
 * list and that day's active bookings. CountWeekAndDay then adds a header row and one row per car
 * to tbl_cal. Each car row has a name cell and 24 slot cells. For each slot, a DataView filter
 * over the day's bookings decides whether the cell is busy, with the booking details in its
 * tooltip, or free, with a data-time attribute holding the slot start. The day comes from txt_day,
 * which is set to today on first load and read again when go is clicked.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using DayPilot.Web.Ui;
using DayPilot.Web.Ui.Events;
using DNHelper;
using DayPilot.Json;
using System.Data;

namespace Car.Car
{
    public partial class dayview : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {
                txt_day.Text = DateTime.Today.ToString("yyyy-MM-dd");
                Bind();
            }
        }
        protected void go_Click(object sender, EventArgs e)
        {
            Bind();
        }
        public void Bind()
        {
            // The car query and the booking query each run once per bind. Every slot test after
            // that filters the in-memory booking table.
            CountWeekAndDay(txt_day.Text, GetCarData(), GetData(txt_day.Text));
        }
        public DataTable GetCarData()
        {
            // The label is the car name followed by the driver name in parentheses. The id column
            // is what bookings' carid is matched against.
            string strsql = " select  carname+'('+dusername+')' as carname, num,id from car_lists   ";
            return DBHelper.Instance.ExeDataSet( strsql).Tables[0];
        }
        public DataTable GetData(string dayText)
        {
            DateTime day;
            // A valid date is normalised to yyyy-MM-dd before it goes into the SQL text.
            string sqlday = DateTime.TryParse(dayText, out day) ? day.ToString("yyyy-MM-dd") : "";
            // DateDiff(DAY, ...) = 0 keeps only bookings whose begintime falls on the chosen
            // calendar day. The process test excludes 2 and everything from 4 up, so for example
            // 0, 1 and 3 stay.
            string strsql = " select contactname,contactdept,contacttel,from1,to1,from2,to2,carid,reason, begintime,endtime  from car_booklists where DateDiff(DAY, begintime,'" + sqlday + "') =0 and process<>2 and process<4 ";
            return DBHelper.Instance.ExeDataSet(strsql).Tables[0];
        }
        private void CountWeekAndDay(string dayText, DataTable cars, DataTable bookData)
        {
            DateTime day;
            // Invalid text falls back to a fixed date, so the #...# filter literals built below
            // stay well-formed.
            dayText = DateTime.TryParse(dayText, out day) ? day.ToString("yyyy-MM-dd") : "1900-01-01";
            string string_tdclass = "";
            int carCount = cars.Rows.Count;
            // 14 header cells: the corner cell, "earlier", eleven hourly headers each spanning 2
            // columns, and "later". That gives 24 slot columns, matching the 24 slot cells per car
            // row.
            int cols = 14;
            string headerText;
            int hour;
            int rowscount;
            string carId;
            string filter;
            string busyCellHtml;
            string slotTime;
            string datetimefrom;
            string datetimeto;
            // Row 0 is the header. Row j (j ≥ 1) draws car j-1, so there are carCount+1 rows in
            // total.
            for (int j = 0; j < carCount + 1; j++)
            {
                HtmlTableRow dtr = new HtmlTableRow();
                if (j == 0)
                {
                    for (int i = 0; i < cols; i++)
                    {
                        if (i == 0)
                        {
                            HtmlTableCell dtc = new HtmlTableCell();
                            dtc.Attributes.Add("class", "header");
                            dtc.Controls.Add(new LiteralControl("车辆\\时间"));
                            dtr.Cells.Add(dtc);
                            continue;
                        }
                        HtmlTableCell dtc2 = new HtmlTableCell();
                        if (i == 1)
                        {
                            headerText = "更早";
                        }
                        else if (i == 13)
                        {
                            headerText = "更晚";
                        }
                        else
                        {
                            // Header i=2 gives hour 8 and i=12 gives hour 18. Hours up to 12 get
                            // the morning label, hours below 10 get a leading zero, and later
                            // hours get the afternoon label. The second line shows the hour's :30
                            // mark.
                            hour = i + 6;
                            if (hour <= 12)
                            {
                                if (hour < 10)
                                {
                                    headerText = "上午0" + hour + "点 <br><span class=ss>0" + hour + ":30</span>";
                                }
                                else
                                {
                                    headerText = "上午" + hour + "点<br><span class=ss>" + hour + ":30</span>";
                                }
                            }
                            else
                            {
                                headerText = "下午" + hour + "点<br><span class=ss>" + hour + ":30</span>";
                            }
                            // Each hour header spans the two half-hour cells beneath it.
                            dtc2.ColSpan = 2;
                        }
                        dtc2.Attributes.Add("class", "headerT");
                        dtc2.Controls.Add(new LiteralControl(headerText));
                        dtr.Cells.Add(dtc2);
                    }
                }
                else
                {
                    // k=0 is the car name cell and k=1 to 24 are the slot cells.
                    for (int k = 0; k < 25; k++)
                    {
                        if (k == 0)
                        {
                            HtmlTableCell dtc3 = new HtmlTableCell();
                            dtc3.Attributes.Add("class", "roomheader");
                            // The car id is stored on the row header cell as a roomid attribute.
                            dtc3.Attributes.Add("roomid", cars.Rows[j - 1]["id"].ToString());
                            dtc3.Controls.Add(new LiteralControl(HttpUtility.HtmlEncode(cars.Rows[j - 1]["carname"].ToString() + " (" + cars.Rows[j - 1]["num"].ToString() + "人)")));
                            dtr.Cells.Add(dtc3);
                            continue;
                        }
                        carId = cars.Rows[j - 1]["id"].ToString();
                        if (k == 1)
                        {
                            // The "earlier" cell is busy for any booking that begins at or before
                            // 8:00.
                            filter = " begintime <= #" + dayText + " 8:00:00#";
                        }
                        else if (k >= 24)
                        {
                            // The "later" cell is busy for any booking that ends at or after
                            // 19:00.
                            filter = " endtime >= #" + dayText + " 19:00:00#";
                        }
                        else
                        {
                            datetimefrom = dayText + " " + TimeColReation(k);
                            datetimeto = dayText + " " + TimeColReation(k + 1);
                            // A middle slot is busy only if a booking covers it entirely. For
                            // example, a 9:10 to 10:00 booking fills k=5 (9:30 to 10:00) but not
                            // k=4 (9:00 to 9:30), because it begins after 9:00.
                            filter = "begintime <= #" + datetimefrom + "#  And endtime>=#" + datetimeto + "#";
                        }
                        HtmlTableCell dtc4 = new HtmlTableCell();
                        dtc4.Attributes.Add("class", "cell free");

                        DataView dv = new DataView(bookData);
                        // carId comes from the numeric id column, so it is inserted into the
                        // filter without quotes.
                        dv.RowFilter = " carid=" + carId + " and  " + filter;
                        string bookingsText = "";
                        string_tdclass = "";
                        if (dv.Count > 0)
                        {
                            rowscount = dv.Count;
                            for (int i = 0; i < rowscount; i++)
                            {
                                // Every matching booking's contact name, department, phone and
                                // reason are joined into one tooltip.
                                bookingsText += (dv[i]["contactname"] + " " + dv[i]["contactdept"] + " " + dv[i]["contacttel"] + " " + dv[i]["reason"] + " ");
                            }
                            // Apostrophes are removed and the text is attribute-encoded before it
                            // goes into the single-quoted title.
                            busyCellHtml = "<div class=contleave title='" + HttpUtility.HtmlAttributeEncode(bookingsText.Replace("'", "")) + "'>&nbsp;</div>";
                            dtc4.Controls.Add(new LiteralControl(busyCellHtml));
                            dtc4.Attributes.Add("class", "cell busy");
                            dtr.Cells.Add(dtc4);
                            // A busy cell skips the free-cell setup below, so only free cells
                            // carry data-time.
                            continue;
                        }
                        slotTime = TimeColReation(k);
                        dtc4.Controls.Add(new LiteralControl("&nbsp;"));
                        // data-time holds the slot's start time with no date. Both k=1 and k=2 get
                        // 8:00:00.
                        dtc4.Attributes.Add("data-time", slotTime);
                        dtr.Cells.Add(dtc4);
                    }
                }
                tbl_cal.Rows.Add(dtr);
            }
        }
        /// <summary>
        /// Maps a slot column to its start time in half-hour steps: columns 1 and 2 give 8:00, and
        /// 24 gives 19:00. The end of slot k is read as column k+1, so slot 23 ends at 19:00.
        /// Column 0 or any value above 25 returns 00:00:00.
        /// </summary>
        public string TimeColReation(int colIndex)
        {
            string time = "00:00:00";
            switch (colIndex)
            {
                case 1:
                    time = "8:00:00"; break;
                case 2:
                    time = "8:00:00"; break;
                case 3:
                    time = "8:30:00"; break;
                case 4:
                    time = "9:00:00"; break;
                case 5:
                    time = "9:30:00"; break;
                case 6:
                    time = "10:00:00"; break;
                case 7:
                    time = "10:30:00"; break;
                case 8:
                    time = "11:00:00"; break;
                case 9:
                    time = "11:30:00"; break;
                case 10:
                    time = "12:00:00"; break;
                case 11:
                    time = "12:30:00"; break;
                case 12:
                    time = "13:00:00"; break;
                case 13:
                    time = "13:30:00"; break;
                case 14:
                    time = "14:00:00"; break;
                case 15:
                    time = "14:30:00"; break;
                case 16:
                    time = "15:00:00"; break;
                case 17:
                    time = "15:30:00"; break;
                case 18:
                    time = "16:00:00"; break;
                case 19:
                    time = "16:30:00"; break;
                case 20:
                    time = "17:00:00"; break;
                case 21:
                    time = "17:30:00"; break;
                case 22:
                    time = "18:00:00"; break;
                case 23:
                    time = "18:30:00"; break;
                case 24:
                    time = "19:00:00"; break;
                case 25:
                    time = "19:30:00"; break;
                   
            }
            return time;
        }
    }
}
