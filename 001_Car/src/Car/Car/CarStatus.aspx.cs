/*
 * Shows one day of bookings for a chosen car in a DayPilot calendar. The first load fills the car
 * list from car_lists, sets the day box to today and binds. After that, the search button and both
 * list-change handlers call GetData again, which reads the selected car and day from the controls
 * on each call.
 */
using System;
using System.Data;
using DayPilot.Web.Ui;
using Car.logic;
using Car.Model;
using Car.Car;
using Book.SqlDAL;
namespace Car.Car
{
    public partial class CarStatus : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!this.Page.IsPostBack)
            {
                string sql = "select carname,num,id from car_lists  ";
                DataSet ds =DBHelper.Instance.ExeDataSet(sql);
                foreach (DataRow dr in ds.Tables[0].Rows)
                {
                   
                    System.Web.UI.WebControls.ListItem item = new System.Web.UI.WebControls.ListItem();
                    item.Value=dr["id"].ToString();
                    // The display text is the car name followed by its num column in parentheses.
                    // The value is the car id that GetData puts into its query.
                    item.Text = dr["carname"] + "(" + dr["num"] + "人)";
                    ddl_car.Items.Add(item);
                }
                txt_day.Text = DateTime.Today.ToString("yyyy-MM-dd");
                if (ddl_car.Items.Count > 0)
                {
                    ddl_car.SelectedIndex = 0;
                }
                
                GetData();
            }
        }
        public void GetData()
        {
            // With no cars in the list SelectedItem would be null, so nothing is bound.
            if (ddl_car.Items.Count > 0)
            {
                cal.StartDate = DateTime.Parse(txt_day.Text);

                // Takes the car's bookings that begin between midnight of the selected day and the
                // following day, leaving out rows with audit2status -1 or process 2 or 4. The
                // reason column joins contact name, phone and reason for display.
                string sql = " select id, begintime,endtime, contactname+' ('+contacttel+') '+reason as reason from car_booklists where carid=" + int.Parse(ddl_car.SelectedItem.Value) + " and begintime>='" + DateTime.Parse(txt_day.Text).ToString("yyyy-MM-dd") + "' and begintime<='" + DateTime.Parse(txt_day.Text).AddDays(1) + "' and (audit2status!=-1) and process<>2 and process<>4 ";
                DataSet ds = DBHelper.Instance.ExeDataSet(sql);
                cal.DataSource = ds;
                cal.DataBind();
            }
        }
        protected void btn_search_Click(object sender, EventArgs e)
        {
            
            GetData();
        }

        protected void ddl_car_SelectedIndexChanged(object sender, EventArgs e)
        {
          
            GetData();
        }

        protected void ddl_car_SelectedIndexChanged1(object sender, EventArgs e)
        {
            
            GetData();
        }
    }
}
