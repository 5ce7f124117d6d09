/*
 * Admin home page, guarded by AdmBase. It shows the executing assembly's version and the physical
 * folder that the site root maps to.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Reflection;

namespace Vote.Admin
{
    public partial class Default : AdmBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            this.lt_copyright.Text = Assembly.GetExecutingAssembly().GetName().Version.ToString();

            lb_path.Text = Request.MapPath("~/");
        }
    }
}
