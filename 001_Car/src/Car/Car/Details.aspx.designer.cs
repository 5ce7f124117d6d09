namespace Car.Car
{
    public partial class Details
    {
        protected global::System.Web.UI.WebControls.Panel pnl_detail;
        protected global::System.Web.UI.WebControls.Label lbl_address1;
        protected global::System.Web.UI.WebControls.Label lbl_address2;
        protected global::System.Web.UI.WebControls.Label carname;
        protected global::System.Web.UI.WebControls.Label carnum;
        protected global::System.Web.UI.WebControls.Label carcolor;
        protected global::System.Web.UI.WebControls.Label dusername;
        protected global::System.Web.UI.WebControls.Label dtel;
        protected global::System.Web.UI.WebControls.Label lbl_tip;
        protected global::System.Web.UI.WebControls.Label audit1;
        protected global::System.Web.UI.WebControls.Label audit2;
        protected global::System.Web.UI.WebControls.Label audit3;
        protected global::System.Web.UI.WebControls.PlaceHolder pl_op;
    }
}
