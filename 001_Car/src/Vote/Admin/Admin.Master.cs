/*
 * Master page for admin screens. On load, it shows the current content page's title in
 * lbl_current_page_name.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace Vote.Admin
{
    public partial class Admin : System.Web.UI.MasterPage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            lbl_current_page_name.Text = this.Page.Title;

        }


    }
}
