namespace Car.Car
{
    public partial class CarOil
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_car;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator rf;

        protected global::System.Web.UI.WebControls.TextBox opusername;

        protected global::System.Web.UI.WebControls.TextBox opdate;

        protected global::System.Web.UI.WebControls.TextBox addoildate;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator2;

        protected global::System.Web.UI.WebControls.TextBox liter;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator rf_liter;

        protected global::System.Web.UI.WebControls.TextBox fee;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.TextBox note;

        protected global::System.Web.UI.WebControls.Button btn_add;

        protected global::System.Web.UI.WebControls.GridView gv_list;

        protected global::System.Web.UI.WebControls.SqlDataSource sds;
    }
}
