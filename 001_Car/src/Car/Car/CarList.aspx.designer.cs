namespace Car.Car
{
    public partial class CarList
    {
        protected global::System.Web.UI.WebControls.GridView gv_drivers;
    }
}
