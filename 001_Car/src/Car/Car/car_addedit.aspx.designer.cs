namespace Car.Car
{
    public partial class car_addedit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.TextBox txt_carname;
        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;
        protected global::System.Web.UI.WebControls.TextBox txt_carnum;
        protected global::System.Web.UI.WebControls.TextBox txt_num;
        protected global::System.Web.UI.WebControls.DropDownList ddl_status;
        protected global::System.Web.UI.WebControls.DropDownList ddl_duid;
        protected global::System.Web.UI.WebControls.TextBox txt_color;
        protected global::System.Web.UI.WebControls.TextBox txt_note;
        protected global::System.Web.UI.WebControls.Button btnAdd;
        protected global::System.Web.UI.WebControls.Button btn_edit;
        protected global::System.Web.UI.WebControls.Button btn_del;
        protected global::System.Web.UI.WebControls.PlaceHolder ph_record;
        protected global::System.Web.UI.WebControls.Literal lt_options;
        protected global::System.Web.UI.WebControls.TextBox txt_money;
        protected global::System.Web.UI.WebControls.TextBox txt_begintime;
        protected global::System.Web.UI.WebControls.TextBox txt_endtime;
        protected global::System.Web.UI.WebControls.TextBox txt_insurename;
        protected global::System.Web.UI.WebControls.Button btn_add;
        protected global::System.Web.UI.WebControls.Repeater rpt_insure;
        protected global::System.Web.UI.WebControls.TextBox txt_njusername;
        protected global::System.Web.UI.WebControls.TextBox txt_money2;
        protected global::System.Web.UI.WebControls.TextBox txt_njdate;
        protected global::System.Web.UI.WebControls.TextBox txt_expiredate;
        protected global::System.Web.UI.WebControls.TextBox TextBox1;
        protected global::System.Web.UI.WebControls.Button btn_add2;
        protected global::System.Web.UI.WebControls.Repeater rpt_nj;
    }
}
