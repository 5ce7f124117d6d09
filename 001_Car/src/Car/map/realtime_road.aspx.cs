/*
 * On first load, copies lines one to three of the UTF-16 file app_data/company_map.txt into public
 * lat, lng and zoom strings for this map page.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Car.map
{
    public partial class Realtime_Road : System.Web.UI.Page
    {
        public string lat = "";
        public string lng = "";
        public string zoom = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                // Postbacks skip the read and leave the fields empty.
                string[] init = System.IO.File.ReadAllLines(Server.MapPath("~/app_data/company_map.txt"), System.Text.Encoding.Unicode);

                lat = init[0];
                lng = init[1];
                zoom = init[2];
  
            }
        }
    }
}
