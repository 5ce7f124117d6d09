namespace Car.Car
{
    public partial class Audit1
    {
        protected global::System.Web.UI.WebControls.CheckBox cb_showall;

        protected global::System.Web.UI.WebControls.ListView lv_lists;

        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
