/*
 * Builds an HTML table of monthly odometer readings per car for a chosen year. BindYear fills the
 * year list, and Page_Load picks the current year or a listed year from the query string. BindKm
 * loads all cars and all km rows in one two-statement query, then filters the km rows in memory
 * for each car and month.
 */
using System;
using Car.logic;
using Car.Model;
using Car.BLL;
using Book.SqlDAL;
using System.Data;
using System.Data.SqlClient;
using System.Text;

namespace Car.Car
{
    public partial class CarMaintain_Road : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {

                BindYear();
                ddl_year.Text = DateTime.Now.Year.ToString();
                // A query-string year is used only if it is one of the listed years. Otherwise the
                // current year stays selected.
                if (ddl_year.Items.FindByValue(Request.QueryString["year"]) != null)
                {
                    ddl_year.Text = Request.QueryString["year"];
                }
                BindKm();
            }
            
        }

        public void BindKm()
        {

            string year = ddl_year.SelectedItem.Value;

             // The first result set has one row per car with its driver's display name, or empty
             // when no user matches duid. The second holds every km row for all years, and the
             // selected year is applied later in the filter.
             string sql=@" select   
     car_lists.id as carid, 
     car_lists.carname,users_users.displayname  
     FROM car_lists 
     left join users_users ON  car_lists.duid = users_users.uid ;
      select YEAR,MONTH,carid, km from car_km
      ";
              DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            //每一个车辆一行
            StringBuilder sb = new StringBuilder();
            string tr = "";
            string carid = "0";
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                tr = "";
                tr += "<tr>";

                tr += "<td>" + Server.HtmlEncode(dr["carname"].ToString()) + "</td>";
                tr += "<td>" + Server.HtmlEncode(dr["displayname"].ToString()) + "</td>";
                tr += "<td class='tdedit hide' >" + dr["carid"] + "</td>";


                carid = dr["carid"].ToString();

                //根据数据表获得 某辆车 某月的数据
                DataView dv = ds.Tables[1].DefaultView;
                for (int m = 1; m <= 12; m++)
                {

                    // One DataView is reused. Resetting RowFilter for each car and month picks
                    // that car's reading for month m of the selected year, and a missing reading
                    // renders "--".
                    dv.RowFilter = "carid=" + carid + " and year=" + year + " and month=" + m;
                    if (dv.Count > 0)
                    {
                        tr += "<td class=tdedit>" + dv[0]["km"] + "</td>";
                    }
                    else
                    {
                        tr += "<td class=tdedit>--</td>";
                    }

                }


                tr += "</tr>";


                sb.Append(tr);
            }

            lbl_km.Text = sb.ToString();

        }


        public void BindYear()
        {
            int currentYear = DateTime.Now.Year;
            // i runs from -5 to 1, so the list holds seven years, from five before the current
            // year to one after.
            for (int i = -5; i < 2; i++)
            {

                ddl_year.Items.Add((currentYear + i).ToString());
            }
        }
        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            BindKm();
        }
    }
}
