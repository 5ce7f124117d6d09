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
            CountWeekAndDay(txt_day.Text, GetCarData(), GetData(txt_day.Text));
        }
        public DataTable GetCarData()
        {
            string strsql = " select  carname+'('+dusername+')' as carname, num,id from car_lists   ";
            return DBHelper.Instance.ExeDataSet( strsql).Tables[0];
        }
        public DataTable GetData(string dt)
        {
            DataTable dt_data = new DataTable();
            DateTime day;
            string sqlday = DateTime.TryParse(dt, out day) ? day.ToString("yyyy-MM-dd") : "";
            string strsql = " select contactname,contactdept,contacttel,from1,to1,from2,to2,carid,reason, begintime,endtime  from car_booklists where DateDiff(DAY, begintime,'" + sqlday + "') =0 and process<>2 and process<4 ";
            return dt_data = DBHelper.Instance.ExeDataSet(strsql).Tables[0];
        }
        private void CountWeekAndDay(string dt, DataTable room, DataTable bookData)
        {
            DateTime day;
            dt = DateTime.TryParse(dt, out day) ? day.ToString("yyyy-MM-dd") : "1900-01-01";
            string string_tdclass = "";
            int tmpi = room.Rows.Count;
            int cols = 14;
            string str_td2;
            int dspti;
            int rowscount;
            string string_roomid;
            string strflt;
            string string_strtitle;
            string leaveStr;
            string datetimefrom;
            string datetimeto;
            for (int j = 0; j < tmpi + 1; j++)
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
                            str_td2 = "更早";
                        }
                        else if (i == 13)
                        {
                            str_td2 = "更晚";
                        }
                        else
                        {
                            dspti = i + 6;
                            if (dspti <= 12)
                            {
                                if (dspti < 10)
                                {
                                    str_td2 = "上午0" + dspti + "点 <br><span class=ss>0" + dspti + ":30</span>";
                                }
                                else
                                {
                                    str_td2 = "上午" + dspti + "点<br><span class=ss>" + dspti + ":30</span>";
                                }
                            }
                            else
                            {
                                str_td2 = "下午" + dspti + "点<br><span class=ss>" + dspti + ":30</span>";
                            }
                            dtc2.ColSpan = 2;
                        }
                        dtc2.Attributes.Add("class", "headerT");
                        dtc2.Controls.Add(new LiteralControl(str_td2));
                        dtr.Cells.Add(dtc2);
                    }
                }
                else
                {
                    for (int k = 0; k < 25; k++)
                    {
                        if (k == 0)
                        {
                            HtmlTableCell dtc3 = new HtmlTableCell();
                            dtc3.Attributes.Add("class", "roomheader");
                            dtc3.Attributes.Add("roomid", room.Rows[j - 1]["id"].ToString());
                            dtc3.Controls.Add(new LiteralControl(HttpUtility.HtmlEncode(room.Rows[j - 1]["carname"].ToString() + " (" + room.Rows[j - 1]["num"].ToString() + "人)")));
                            dtr.Cells.Add(dtc3);
                            continue;
                        }
                        string_roomid = room.Rows[j - 1]["id"].ToString();
                        if (k == 1)
                        {
                            strflt = " begintime <= #" + dt + " 8:00:00#";
                        }
                        else if (k >= 24)
                        {
                            strflt = " endtime >= #" + dt + " 19:00:00#";
                        }
                        else
                        {
                            datetimefrom = dt + " " + TimeColReation(k);
                            datetimeto = dt + " " + TimeColReation(k + 1);
                            strflt = "begintime <= #" + datetimefrom + "#  And endtime>=#" + datetimeto + "#";
                        }
                        HtmlTableCell dtc4 = new HtmlTableCell();
                        dtc4.Attributes.Add("class", "cell free");

                        DataView dv = new DataView(bookData);
                        dv.RowFilter = " carid=" + string_roomid + " and  " + strflt;
                        string leave = "";
                        string_tdclass = "";
                        if (dv.Count > 0)
                        {
                            rowscount = dv.Count;
                            for (int i = 0; i < rowscount; i++)
                            {
                                leave += (dv[i]["contactname"] + " " + dv[i]["contactdept"] + " " + dv[i]["contacttel"] + " " + dv[i]["reason"] + " ");
                            }
                            string_strtitle = "<div class=contleave title='" + HttpUtility.HtmlAttributeEncode(leave.Replace("'", "")) + "'>&nbsp;</div>";
                            dtc4.Controls.Add(new LiteralControl(string_strtitle));
                            dtc4.Attributes.Add("class", "cell busy");
                            dtr.Cells.Add(dtc4);
                            continue;
                        }
                        leaveStr = TimeColReation(k);
                        dtc4.Controls.Add(new LiteralControl("&nbsp;"));
                        dtc4.Attributes.Add("data-time", leaveStr);
                        dtr.Cells.Add(dtc4);
                    }
                }
                tbl_cal.Rows.Add(dtr);
            }
        }
        public string TimeColReation(int colIndex)
        {
            string str_time = "00:00:00";
            switch (colIndex)
            {
                case 1:
                    str_time = "8:00:00"; break;
                case 2:
                    str_time = "8:00:00"; break;
                case 3:
                    str_time = "8:30:00"; break;
                case 4:
                    str_time = "9:00:00"; break;
                case 5:
                    str_time = "9:30:00"; break;
                case 6:
                    str_time = "10:00:00"; break;
                case 7:
                    str_time = "10:30:00"; break;
                case 8:
                    str_time = "11:00:00"; break;
                case 9:
                    str_time = "11:30:00"; break;
                case 10:
                    str_time = "12:00:00"; break;
                case 11:
                    str_time = "12:30:00"; break;
                case 12:
                    str_time = "13:00:00"; break;
                case 13:
                    str_time = "13:30:00"; break;
                case 14:
                    str_time = "14:00:00"; break;
                case 15:
                    str_time = "14:30:00"; break;
                case 16:
                    str_time = "15:00:00"; break;
                case 17:
                    str_time = "15:30:00"; break;
                case 18:
                    str_time = "16:00:00"; break;
                case 19:
                    str_time = "16:30:00"; break;
                case 20:
                    str_time = "17:00:00"; break;
                case 21:
                    str_time = "17:30:00"; break;
                case 22:
                    str_time = "18:00:00"; break;
                case 23:
                    str_time = "18:30:00"; break;
                case 24:
                    str_time = "19:00:00"; break;
                case 25:
                    str_time = "19:30:00"; break;
                   
            }
            return str_time;
        }
    }
}
