namespace Car.Car
{
    public partial class CarOil_Reporting
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_year;
        protected global::System.Web.UI.WebControls.DropDownList ddl_month;
        protected global::System.Web.UI.WebControls.Label lbl_title;
        protected global::System.Web.UI.WebControls.Literal lt_rows;
    }
}
