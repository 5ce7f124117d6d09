namespace Car.Car
{
    public partial class MyCar
    {
        protected global::System.Web.UI.WebControls.CheckBox cb_hiddlecancel;
        protected global::System.Web.UI.WebControls.CheckBox cb_shownotassign;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
