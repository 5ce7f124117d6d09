/*
 * Searches all bookings except those with process 2 or 4, filtered by a date range and by any
 * drivers ticked in a checkbox list, newest first. The first load sets both date boxes to today
 * and fills the driver list from users in the 'drivers' role. Page_PreRender then rebuilds the
 * query from the controls on every request, so a postback from the search button is enough to
 * rerun it.
 */
using System;
using System.Data;
using Car.logic;
using Car.Model;
using Car.BLL;
using Book.SqlDAL;

namespace Car.Car
{
    public partial class Search : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
               
                txt_startdate.Value = txt_enddate.Value = DateTime.Now.ToString("yyyy-MM-dd");

                //选择司机.
                string sql = " select users_users.uid, displayname, username, tel,avtor , staffcode, mobile from users_users inner join users_usersinroles on users_users.uid=users_usersinroles.uid where rolename='drivers'";
                cb_drivers.DataSource = DBHelper.Instance.ExeDataSet(sql);
                cb_drivers.DataTextField = "displayname";
                cb_drivers.DataValueField = "uid";
                cb_drivers.DataBind();
             
            }

        }
        public int uid = 0;

        

        /// <summary>
        /// Runs after postback events, so the dates and ticks the user just submitted are already
        /// in the controls when Bind reads them.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            Bind();
        }

        public void Bind()
        {
            DateTime strBeginDate;
            //判断开始时间
            if (string.IsNullOrEmpty(txt_startdate.Value))
            {
                strBeginDate = DateTime.Today;
            }
            else
            {
                strBeginDate = DateTime.Parse(txt_startdate.Value);
            }

            DateTime strEndDate;
            //判断结束时间
            if (string.IsNullOrEmpty(txt_enddate.Value))
            {
                strEndDate = DateTime.Today;
            }
            else
            {
                strEndDate = DateTime.Parse(txt_enddate.Value);
            }

            //当前时间在范围内
            string sql = " select id, reason, createdate,carname,dusername, begintime,endtime, from1,to1,from2,to2, reason, process, appusername from car_booklists where process<>2 and process<>4 ";
            // An empty date box adds no condition, which leaves that side of the range open.
            if (string.IsNullOrEmpty(txt_startdate.Value))
            {
                sql = sql + " ";
            }
            else
            {
                // A date-only value parses to midnight, so the start day is included from its
                // first moment.
                sql = sql + " and  begintime>='" + DateTime.Parse(txt_startdate.Value).ToString("yyyy-MM-dd HH:mm:ss") + "'"; ;
            }


            if (string.IsNullOrEmpty(txt_enddate.Value))
            {
                sql = sql + " ";
            }
            else
            {
                // The end bound is exclusive at midnight after the end day. End day D gives
                // endtime < D+1 00:00:00, so bookings ending at any time on D are kept.
                sql = sql + " and  endtime< '" + DateTime.Parse(txt_enddate.Value).AddDays(1).ToString("yyyy-MM-dd HH:mm:ss") + "'";
            }

            string driverIds = "";
            foreach (System.Web.UI.WebControls.ListItem li in cb_drivers.Items)
            {
                if (li.Selected)
                {
                    // Each value goes through int.Parse, so only integer ids reach the SQL.
                    // Ticking uids 3 and 7 builds "3,7,".
                    driverIds += int.Parse(li.Value) + ",";
                }
            }

            if (driverIds != "")
            {
                // Appending -2 closes the trailing comma: "3,7," becomes "3,7,-2", which gives a
                // valid IN list.
                driverIds = driverIds+"-2";
                sql = sql + " and duid in (" + driverIds + ") ";
            }


            sql = sql + "    order by id desc ";
            lv_lists.DataSource = DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataBind();



        }

        protected void lv_lists_ItemDataBound(object sender, System.Web.UI.WebControls.ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == System.Web.UI.WebControls.ListViewItemType.DataItem)
            {
                System.Web.UI.WebControls.ListViewDataItem item = (System.Web.UI.WebControls.ListViewDataItem)e.Item;
                System.Data.DataRowView rowView = (System.Data.DataRowView)item.DataItem;

                System.Web.UI.WebControls.Label lbl = e.Item.FindControl("lbl_process") as System.Web.UI.WebControls.Label;

                string process = rowView.Row["process"].ToString();
                lbl.Text = CarHelper.FormatEnum(process);
            }
        }

        protected void btnSearch_Click(object sender, EventArgs e)
        {
          
         
        }
    }
}
