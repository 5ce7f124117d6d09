/*
 * Code-behind with an empty load handler, so this page adds no server-side logic.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Car.Car
{
    public partial class drivers_mgr : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
