/*
 * Produces a monthly fuel report per car. Distance comes from the change in odometer readings
 * between the previous and the selected month, fuel and cost are summed from car_oil for the
 * selected month, and fuel and cost per km follow from those. Page_Load fills the year and month
 * lists, selects the current month and binds, and changing the year rebinds. One three-statement
 * query returns cars, the two months' km rows and per-car oil totals, which Bind joins in memory
 * by car id.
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
    public partial class CarOil_Reporting : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                BindYear();
                BindMonth();
                ddl_year.Text = DateTime.Now.Year.ToString();
                ddl_month.Text = DateTime.Now.Month.ToString();
                Bind();
            }
        }
        public void Bind()
        {
            lbl_title.Text = ddl_year.Text + "年" + ddl_month.Text + "月公用车辆耗油表";
            // Every month has a 15th, so parsing it and stepping back one month lands in the
            // previous calendar month. Selecting January of year Y gives December of Y-1.
            string monthMiddle = ddl_year.Text + "-" + ddl_month.Text + "-15";
            DateTime previousMonth = DateTime.Parse(monthMiddle);
            previousMonth = previousMonth.AddMonths(-1);

            string currentyear = ddl_year.Text;
            string currentmonth = ddl_month.Text;
            string beforeyear = previousMonth.Year.ToString();
            string beforemonth = previousMonth.Month.ToString();

            string selectsql = " select  id as carid,carname, carnum,dusername from car_lists ;";
            // DATEDIFF in months equal to 0 keeps oil records whose addoildate falls in the same
            // calendar month as the 15th, whatever the day.
            selectsql = selectsql + @"  
           select * from car_km where (year=" + currentyear + " and month=" + currentmonth + ") or (year=" + beforeyear + " and month=" + beforemonth + @"); 
           select carid, sum(fee) as fee, sum(liter) as liter  from car_oil where   DATEDIFF(MONTH,addoildate,'" + monthMiddle + @"')=0  group by carid   ";
            DataSet ds = DBHelper.Instance.ExeDataSet(selectsql);

            StringBuilder sb = new StringBuilder();
            string tr = "";
            string carid = "0";
            int i = 0;
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                carid = dr["carid"].ToString();
                i = i + 1;
                
                float lastkm = 0;
                float currentkm = 0;

                float fee = 0;
                float liter = 0;
                float kmDriven = 0;
                tr = "";
                tr += "<tr>";

                tr += "<td>" + i + "</td>";
                tr += "<td>" + Server.HtmlEncode(dr["carname"].ToString()) + "</td>";
                tr += "<td>" + Server.HtmlEncode(dr["carnum"].ToString()) + "</td>";
                tr += "<td>" + Server.HtmlEncode(dr["dusername"].ToString()) + "</td>";

                // dv1 and dv2 are the same DefaultView, so the previous-month reading must be read
                // before dv2's RowFilter replaces this filter.
                DataView dv1 = ds.Tables[1].DefaultView;
                dv1.RowFilter = "carid=" + carid + " and year=" + beforeyear + " and month=" + beforemonth;
                if (dv1.Count > 0)
                {
                    tr += "<td>" + dv1[0]["km"] + "</td>";
                    // An empty km value leaves lastkm at 0. A missing row shows 0 and also leaves
                    // it at 0.
                    if (dv1[0]["km"].ToString() != "")
                        lastkm = float.Parse(dv1[0]["km"].ToString()); ;
                }
                else
                {
                    tr += "<td>0</td>";
                }

                DataView dv2 = ds.Tables[1].DefaultView;
                dv2.RowFilter = "carid=" + carid + " and year=" + currentyear + " and month=" + currentmonth;
                if (dv2.Count > 0)
                {
                    tr += "<td>" + dv2[0]["km"] + "</td>";
                    if (dv2[0]["km"].ToString() != "")
                        currentkm = float.Parse(dv2[0]["km"].ToString()); ;
                }
                else
                {
                    tr += "<td>0</td>";
                }
                // Example: a previous reading of 12000 and a current one of 12850 give 850.0 km.
                kmDriven = currentkm - lastkm;
                tr = tr + "<td>" + kmDriven.ToString("0.0") + "</td>";

                //根据出车记录和加油记录计算

                DataView dv3 = ds.Tables[2].DefaultView;
                dv3.RowFilter = " carid=" + carid;
                if (dv3.Count > 0)
                {
                    // Only cars with oil records that month have a grouped row. Other cars show 0
                    // litres and 0 fee.
                    liter = float.Parse(dv3[0]["liter"].ToString());
                    fee = float.Parse(dv3[0]["fee"].ToString());
                    tr += "<td>" + dv3[0]["liter"] + "</td>";
                    tr += "<td>" + dv3[0]["fee"] + "</td>";
                }
                else
                {
                    tr += "<td>0</td>";
                    tr += "<td>0</td>";
                }


                // Ratios are computed only for nonzero distance, which avoids a float division by
                // zero. For example, 85 litres over 850 km prints 0.1000.
                if (kmDriven != 0)
                {
                    tr = tr + "<td>" + (liter / kmDriven).ToString("0.0000") + "</td>";
                    tr = tr + "<td>" + (fee / kmDriven).ToString("0.0000") + "</td>";

                }
                else
                {
                    tr += "<td>--</td>";
                    tr += "<td>--</td>";
                }

                sb.Append(tr);

                
            }



            lt_rows.Text = sb.ToString();
        }
        protected void ddl_year_SelectedIndexChanged(object sender, EventArgs e)
        {
            Bind();
        }

        public void BindYear()
        {
            int currentYear = DateTime.Now.Year;
            // Seven years, from five before to one after the current year.
            for (int i = -5; i < 2; i++)
            {
                ddl_year.Items.Add((currentYear + i).ToString());
            }
        }
        public void BindMonth()
        {
            for (int i = 1; i <= 12; i++)
            {

                ddl_month.Items.Add(i.ToString());
            }

        }
    }
}
