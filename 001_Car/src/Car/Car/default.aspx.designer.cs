namespace Car.Car
{
    public partial class _default
    {
        protected global::System.Web.UI.HtmlControls.HtmlTableRow tr_driver;
    }
}
