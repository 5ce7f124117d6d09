namespace Car.Car
{
    public partial class dayview
    {
        protected global::System.Web.UI.WebControls.TextBox txt_day;
        protected global::System.Web.UI.HtmlControls.HtmlTable tbl_cal;
    }
}
