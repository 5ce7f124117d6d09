/*
 * Lists the signed-in user's own car bookings, newest first, with two checkboxes that narrow the
 * list. Page_Load stores the user id in uid, Page_PreRender builds and runs the query with it, and
 * ItemDataBound fills each row's status label and its print and cancel links.
 */
using System;
using System.Data;
using Car.logic;
using Car.Model;
using Car.BLL;
using Book.SqlDAL;

namespace Car.Car
{
    public partial class MyCar : System.Web.UI.Page
    {
        /// <summary>
        /// Stays 0 until Page_Load sets it, so Bind must run after Page_Load.
        /// </summary>
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {
            uid = UserHelper.GetUserId;

        }
        /// <summary>
        /// Binding in PreRender runs after postback events, so checkbox changes already show in
        /// Checked when the query is built.
        /// </summary>
        protected void Page_PreRender(object sender, EventArgs e)
        {
            Bind();
        }

        public void Bind() {
            string sql = " select id, audit2status, reason, createdate,carname,dusername, begintime,endtime, from1,to1,from2,to2, reason, process, appusername from car_booklists where appuid=" + uid;
            if (cb_hiddlecancel.Checked)
            {
                sql = sql + " and (process!=2) and (process!=4) and (carid!=-1)";//-1表示已批准但未分配车辆的情况
            }
            if (cb_shownotassign.Checked) //查看未分配车辆的车辆
            {
                // The two filters combine with AND. Checking both keeps only rows with carid 0,
                // since 0 passes the carid != -1 test.
                sql = sql + " and carid=0 ";
            }
            
            sql = sql + " order by id desc";
            lv_lists.DataSource = DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataBind();
        
        }

        protected void lv_lists_ItemDataBound(object sender, System.Web.UI.WebControls.ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == System.Web.UI.WebControls.ListViewItemType.DataItem)
            {
                System.Web.UI.WebControls.ListViewDataItem item = (System.Web.UI.WebControls.ListViewDataItem)e.Item;
                System.Data.DataRowView rowView = (System.Data.DataRowView)item.DataItem;

                string process = rowView.Row["process"].ToString();
                string id = rowView["id"].ToString();
                string audit2st = rowView["audit2status"].ToString();
                System.Web.UI.WebControls.Label lbl = e.Item.FindControl("lbl_process") as System.Web.UI.WebControls.Label;
                // The status text comes from CarHelper.FormatEnum applied to the raw process
                // value.
                lbl.Text = CarHelper.FormatEnum(process);
                System.Web.UI.WebControls.HyperLink printLink = e.Item.FindControl("hl_print") as System.Web.UI.WebControls.HyperLink;
                System.Web.UI.WebControls.HyperLink cancelLink = e.Item.FindControl("hl_cancel") as System.Web.UI.WebControls.HyperLink;
     

               
                // Process 2 and 4 are the same values the cancel filter hides. For those rows both
                // links are disabled, though their URLs are still set.
                if (process == "2" || process == "4" )
                {
         
                        printLink.Enabled = false;
                        cancelLink.Enabled = false;
                        printLink.NavigateUrl = "print.aspx?id=" + id;
                        cancelLink.NavigateUrl = "delete.aspx?id=" + id;
                    
                }
                else
                {
                    printLink.NavigateUrl = "print.aspx?id=" + id;
                    cancelLink.NavigateUrl = "delete.aspx?id=" + id;
                }

               


               
            }
        }
    }
}
