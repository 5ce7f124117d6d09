/*
 * Base page for admin screens. On init it sends anyone outside the administrators role to a deny
 * page, and after a fixed date it redirects every request to an outside site.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public class AdmBase : System.Web.UI.Page
{
    public void Page_Init()
    {

        bool b = UserHelper.IsInRole("administrators");
        if (!b)
        {
            Response.Redirect("../deny.aspx");
        }

        b = DateTime.Now > DateTime.Parse("2018-1-1");
        if (b)
        {
            Response.Redirect("http://www.vendor-portal.example");
        }
    }
}
