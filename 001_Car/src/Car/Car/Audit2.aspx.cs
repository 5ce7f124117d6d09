/*
 * Lists bookings that wait for second-level approval by the signed-in user. Only bookings already
 * approved at the first level (audit1status=1) and with process other than 2 or 4 are included.
 * The lifecycle matches the first-level list: uid is set in Page_Load, the list is rebound in
 * Page_PreRender, and rows are formatted in ItemDataBound. Here ItemDataBound turns each row's
 * process code into text through CarHelper.FormatEnum.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Car;

namespace Car.Car
{
    public partial class Audit2 : System.Web.UI.Page
    {
        public int uid=0;

        protected void Page_Load(object sender, EventArgs e)
        {
        
           uid= UserHelper.GetUserId;

        }
        protected void Page_PreRender(object sender, EventArgs e)
        {
            Bind();
       
        }
      
         //绑定
        public void Bind()
        {
        
        string sql=" select id, reason,audit2status, createdate,carname,dusername, begintime,endtime, from1,to1,from2,to2, reason, process, appusername from car_booklists where audit1status=1   and process<>2 and process<>4  and audit2uid="+uid;

        // When unchecked, the list is limited to audit2status 0. When checked, every second-level
        // status is shown.
        if (this.cb_showall.Checked)
        {

        }
        else
        {
            sql += " and audit2status=0 ";
        }

        sql += " order by id desc ";

        lv_lists.DataSource =  DBHelper.Instance.ExeDataSet(sql);
          lv_lists.DataBind();

        }

        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem) {
 
                ListViewDataItem dataItem = (ListViewDataItem)e.Item;
                DataRowView rowChosen = (DataRowView)dataItem.DataItem;

                Label lbl_process = (Label)e.Item.FindControl("lbl_process");


                string process = rowChosen.Row["process"].ToString();

                lbl_process.Text = CarHelper.FormatEnum(process);
                   
            
            }
        
        }
    }
}
