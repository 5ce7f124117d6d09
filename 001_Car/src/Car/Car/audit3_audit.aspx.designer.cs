namespace Car.Car
{
    public partial class audit3_audit
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.DropDownList ddl_car;

        protected global::System.Web.UI.WebControls.Label lbl_tip;

        protected global::System.Web.UI.WebControls.Label hf_orgin_begintime;

        protected global::System.Web.UI.WebControls.Label hf_orgin_endtime;

        protected global::System.Web.UI.WebControls.RadioButtonList ddl_totalpoint;

        protected global::System.Web.UI.WebControls.TextBox txt_note;

        protected global::System.Web.UI.WebControls.TextBox txt_noticemobile;

        protected global::System.Web.UI.WebControls.Button btnSubmit;

        protected global::System.Web.UI.WebControls.HiddenField hf_orgin_carid;
    }
}
