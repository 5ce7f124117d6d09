/*
 * Builds the car list grid from car_lists on every request, postbacks included. Each car is
 * left-joined to users_users and drivers_info on duid, so a car with no matching driver still
 * appears with empty driver columns, and rows are sorted by carname.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using DNHelper;

namespace Car.Car
{
    public partial class CarList : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string strsql ;
                strsql = " select id,carname,carnum,num,status,mobile, color,car_lists.note, users_users.uid,dusername,avtor,\r\n drivercartype from car_lists \r\nleft join users_users on car_lists.duid=users_users.uid \r\nleft join drivers_info on car_lists.duid=drivers_info.duid\r\norder by carname asc \r\n";

            gv_drivers.DataSource = DBHelper.Instance.ExeDataSet(strsql); ;
            gv_drivers.DataBind();
        }
    }
}
