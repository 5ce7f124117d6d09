/*
 * Ajax endpoint that deletes one drivers_kf row, chosen by the id in the request, and only when a
 * user is signed in.
 */
using System;
using System.Linq;
using System.Web;

namespace Car.Car.ajax
{
    public partial class car_kf : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (UserHelper.GetUserId > 0)
            {
                String id = Request["id"];
                DBHelper.Instance.ExeNonquery(" delete from drivers_kf where id=@id", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@id", id) });
            }
        }
    }
}
