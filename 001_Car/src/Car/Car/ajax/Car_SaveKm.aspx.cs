/*
 * Saves a year's monthly kilometre figures for all cars in one request. The page deletes every
 * car_km row for the posted year. It then cuts the posted comma list into rows of 13 values: a car
 * id followed by twelve monthly values. One insert per nonzero value is batched into a single SQL
 * string. Nothing is written unless the user id is positive and year parses as an integer.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls.WebParts;

namespace Car.Car.ajax
{
    public partial class savekm : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            string year = Request["year"];
            int yearNumber;
            if (UserHelper.GetUserId <= 0 || !int.TryParse(year, out yearNumber))
            {
                return;
            }
            string kms = Helper.FormatIds(Request["kms"]);

            string[] kmlist = kms.Split(',');
            // Integer division drops a trailing partial row; for example, 27 values give 2 rows
            // and the last value is ignored.
            int rows = kmlist.Length / 13;

            // The whole year is cleared before reinsertion, so a resubmission replaces the figures
            // instead of adding to them. A car missing from the post loses its figures for that
            // year.
            string sql = " delete from car_km where year="+year;
            DBHelper.Instance.ExeNonquery(sql); 
            sql = "";

            int i = 0;
            string carid = "0";


            int month = 1;
            int j = 0;
            
            
            
            
            for (int k = 0; k < rows; k++)
            {
                 month = 1;
                 i = k * 13; // 每行13项，第一项是车辆id

                carid = kmlist[i];
                j=i+1;

                // The foreach only counts steps. The month check ends it after twelve passes, so
                // kmlist[i+1] through kmlist[i+12] are read as months 1 to 12.
                foreach ( string str in kmlist)
                {
                    if (month > 12)  // 当月超过12，停止
                    {
                        break;                    
                    }
                    // Zero values get no row at all. For the row "7,100,0,…", month 1 of car 7
                    // gets 100 and month 2 gets nothing.
                    if (kmlist[j] != "0")
                    {
                       
                        sql += " insert into car_km(carid,year,month,km) values (" + carid + "," + year + "," + month + "," +
                               kmlist[j] + ") ;  ";

                     
                    }

                    j++;
                    month++;
                }

                
            
            }


            
          
            

            // The second statement is sent only when at least one nonzero value was found.
            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql);
            }

        }
    }
}
