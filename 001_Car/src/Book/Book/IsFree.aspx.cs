/*
 * Answers an availability check for a car booking with plain text "1" when the requested start–end
 * range passes the check and "0" when it does not. In "edit" mode it also reads the booking's
 * original range and passes both ranges to IsRoomFree. Otherwise ValidDateIsOk checks the new
 * range alone.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Book.Book
{
    public partial class IsFree : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Response.ContentType = "text/plain";

           

            // carid, start and end must be present and parseable. A missing or malformed value
            // makes int.Parse or DateTime.Parse throw before any text is written.
            int  carid =int.Parse(Request["carid"]);
            DateTime start = DateTime.Parse(Request["start"].ToString());
            DateTime end = DateTime.Parse(Request["end"].ToString());

            string mod = Request["mod"];
           

           

            if (mod == "edit")
            {
                DateTime ostart = DateTime.Parse(Request["ostart"].ToString());
                DateTime oend = DateTime.Parse(Request["oend"].ToString());
 
                // The calendar table is loaded from one day before start here, but from two days
                // before start in the other branch.
                DataTable dt = Car.BLL.MOService.GetOutlookCalendar(carid, start.AddDays(-1));
                if (!Car.BLL.MOService.IsRoomFree(ostart,oend,start, end, dt))
                {
                    Response.Write("0");
                }
                else
                {
                    Response.Write("1");
                }

            }
            else
            {
                DataTable dt = Car.BLL.MOService.GetOutlookCalendar(carid, start.AddDays(-2));
                if (!Car.BLL.MOService.ValidDateIsOk(start, end,  dt))
                {
                    Response.Write("0");
                }
                else
                {
                    Response.Write("1");
                }
            
            }
        }
    }
}
