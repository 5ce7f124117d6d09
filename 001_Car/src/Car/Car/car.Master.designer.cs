namespace Car.Car
{
    public partial class car
    {
        protected global::System.Web.UI.WebControls.ContentPlaceHolder head;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Literal lbluser;

        protected global::System.Web.UI.WebControls.PlaceHolder pnl_admin;

        protected global::System.Web.UI.WebControls.PlaceHolder pl_audit1;

        protected global::System.Web.UI.WebControls.Label lt_c1;

        protected global::System.Web.UI.WebControls.PlaceHolder pl_audit2;

        protected global::System.Web.UI.WebControls.Label lt_c2;

        protected global::System.Web.UI.WebControls.PlaceHolder pl_audit3;

        protected global::System.Web.UI.WebControls.Label lt_c3;

        protected global::System.Web.UI.WebControls.PlaceHolder pnl_dept;

        protected global::System.Web.UI.WebControls.ContentPlaceHolder ContentPlaceHolder1;
    }
}
