/*
 * Lists booking requests into a ListView, newest id first. Only requests with audit2status 1 whose
 * process is neither 2 nor 4 are shown. The query is rebuilt during PreRender on every request.
 * When the show-all checkbox is unchecked, the list is narrowed to rows whose carid is 0.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Data.SqlClient;

namespace Car.Car
{
    public partial class Audit3 : System.Web.UI.Page
    {
        public int uid = 0;
        protected void Page_Load(object sender, EventArgs e)
        {

            // The current user id is captured on every load, postbacks included.
            uid = UserHelper.GetUserId;

        }


        protected void Page_PreRender(object sender, EventArgs e)
        {
            // PreRender runs after postback event handlers, so the checkbox state posted in this
            // request already shapes the list returned with it.
            Bind();

        }

        public void Bind()
        {
            string sql = " select id, reason,audit1status,carid, createdate,carname,dusername, begintime,endtime, from1,to1,from2,to2, reason, process, appusername from car_booklists where   audit2status=1  and process<>2 and process<>4  ";
            // 如果是所有车辆调度，将显示所有车辆的申请
            if (cb_showall.Checked)
            {
                
            }
            else
            {
                // Unchecked means only requests whose carid is 0; checked adds no car filter.
                sql+=" and carid=0 ";
            }

            sql+=" order by id desc ";



            lv_lists.DataSource = DBHelper.Instance.ExeDataSet(sql);
            lv_lists.DataBind();

        }

        protected void lv_lists_ItemDataBound(object sender, ListViewItemEventArgs e)
        {
            if (e.Item.ItemType == ListViewItemType.DataItem)
            {

            }
        }
    }
}
