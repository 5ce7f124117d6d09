/*
 * Makes the tr_driver row visible only for users in at least one of the listed roles. The roles
 * are passed as one semicolon-separated string, and all other users keep the visibility set in the
 * markup.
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
    public partial class _default : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (UserHelper.IsInAnyRoles("administrators;Manager;Supervisor;Admin Operator;Admin Manager;Audit;Drivers"))
            {
                tr_driver.Visible = true;
            }
        }
    }
}
