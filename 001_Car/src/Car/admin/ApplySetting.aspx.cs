/*
 * Shows and toggles the allow_apply_select_car flag in web config. The checkbox is checked only
 * when the stored value is "1". Each change writes the new state back at once and reports success.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Car.admin
{
    public partial class ApplySetting : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // A missing key is treated as unchecked before Helper.GetWebconfig is consulted.
                if (System.Web.Configuration.WebConfigurationManager.AppSettings["allow_apply_select_car"]==null)
                {
                    //no data,means false
                    cb_allow_select_car.Checked = false;
                }
                else
                {
                    if (Helper.GetWebconfig("allow_apply_select_car") == "1")
                    { cb_allow_select_car.Checked = true; }
                    else
                    {
                        cb_allow_select_car.Checked = false;
                    }
                
                }
            }
        }

        protected void cb_allow_select_car_CheckedChanged(object sender, EventArgs e)
        {
            // Stores "1" for checked and "0" for unchecked, the values Page_Load reads.
            Helper.UpdateWebconfig("allow_apply_select_car", cb_allow_select_car.Checked ? "1" : "0");
            Helper.Result(this, "操作成功");
        }
    }
}
