namespace Car.Car
{
    public partial class CarMaintain_Road
    {
        protected global::System.Web.UI.WebControls.DropDownList ddl_year;
        protected global::System.Web.UI.WebControls.Literal lbl_km;
    }
}
