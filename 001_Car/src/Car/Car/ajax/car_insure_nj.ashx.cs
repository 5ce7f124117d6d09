using System;
using System.Linq;
using System.Web;

namespace Car.Car.ajax
{
    public partial class car_insure_nj : System.Web.UI.Page
    {

        protected void Page_Load(object sender, EventArgs e)
        {
            bool b = UserHelper.GetUserId > 0;
            if (b)
            {
                String id = Request["id"];
                String type = Request["type"];

                b=type=="insure";
                if (b)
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
