namespace Car.admin
{
    public partial class ApplySetting
    {
        protected global::System.Web.UI.WebControls.CheckBox cb_allow_select_car;
    }
}
