namespace Car.Car
{
    public partial class Search
    {
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_startdate;
        protected global::System.Web.UI.HtmlControls.HtmlInputText txt_enddate;
        protected global::System.Web.UI.WebControls.Button btnSearch;
        protected global::System.Web.UI.WebControls.CheckBoxList cb_drivers;
        protected global::System.Web.UI.WebControls.ListView lv_lists;
        protected global::System.Web.UI.WebControls.DataPager DataPager1;
    }
}
