/*
 * Ajax endpoint that deletes one insurance or inspection record, chosen by the id in the request,
 * for any signed-in user.
 */
using System;
using System.Linq;
using System.Web;

namespace Car.Car.ajax
{
    public partial class car_insure_nj : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            if (UserHelper.GetUserId > 0)
            {
                String id = Request["id"];
                String type = Request["type"];

                // Any type other than "insure", including a missing type, deletes from car_check
                // instead.
                if (type=="insure")
                {
                    DBHelper.Instance.ExeNonquery(" delete from car_insure where id=@id", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@id", id) });
                }
                else
                {
                    DBHelper.Instance.ExeNonquery(" delete from car_check where id=@id", new System.Data.SqlClient.SqlParameter[] { new System.Data.SqlClient.SqlParameter("@id", id) });
                }
            }
        }
    }
}
