/*
 * Records refuelling entries (litres, fee, date and note) for each car and lists them in a grid
 * bound through sds. It works like the maintenance page. First load fills the car dropdown with a
 * placeholder plus the CarHelper.GetCar rows and sets the operator and date. Page_Load sets uid
 * and isadminmgr on each request. The add button inserts one parameterised car_oil row and rebinds
 * gv_list.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.SqlClient;

namespace Car.Car
{
    public partial class CarOil : System.Web.UI.Page
    {
        public int uid=0;
        public bool isadminmgr = false;


        protected void Page_Load(object sender, EventArgs e)
        {

            uid = UserHelper.GetUserId;
            isadminmgr = UserHelper.IsInAnyRoles("Administrators;Admin Operator;Admin Manager");

            if (!Page.IsPostBack)
            {
               

                this.ddl_car.AppendDataBoundItems = true;

                this.ddl_car.Items.Add(new System.Web.UI.WebControls.ListItem("==请选择车辆==", ""));
                this.ddl_car.DataSource = CarHelper.GetCar();
                this.ddl_car.DataTextField = "carname";

                this.ddl_car.DataValueField = "id";

                this.ddl_car.DataBind();
                this.opusername.Text = UserHelper.GetUserName;
                this.opdate.Text = DateTime.Now.ToString("yyyy-MM-dd");
          
            
            }

        
        }

        protected void btn_add_Click(object sender, EventArgs e)
        {
            string sql = " insert into car_oil(carid,carname,opUserName,opDate,fee,liter,addoildate,note,uid) values (@carid,@carname,@opUserName,@opDate,@fee,@liter,@addoildate,@note,@uid) ";

            // The car id and name both come from the selected dropdown item. If the placeholder is
            // selected, both values are empty.
            SqlParameter[] parameter ={
		new SqlParameter("@carid",this.ddl_car.SelectedItem.Value),
		new SqlParameter("@carname",this.ddl_car.SelectedItem.Text),
		new SqlParameter("@opUserName",this.opusername.Text),
		new SqlParameter("@opDate",this.opdate.Text),
		new SqlParameter("@uid",this.uid),
		new SqlParameter("@fee",this.fee.Text),
        new SqlParameter("@liter",this.liter.Text),
        new SqlParameter("@addoildate",this.addoildate.Text),
		new SqlParameter("@note",this.note.Text)
		};

            DBHelper.Instance.ExeNonquery(sql, parameter);

            this.gv_list.DataBind();

        }


        protected void sds_Selecting(object sender, SqlDataSourceSelectingEventArgs e)
        {

            // Users outside the admin roles see only rows carrying their own uid. Admins get the
            // data source's declared default.
            if (!this.isadminmgr) { 
             e.Command.Parameters["@uid"].Value=this.uid;
            }
        }
    }
}
