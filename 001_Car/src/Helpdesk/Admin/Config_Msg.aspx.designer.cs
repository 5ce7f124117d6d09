namespace Helpdesk.Admin
{
    public partial class Config_Msg
    {
        protected global::System.Web.UI.WebControls.CheckBox cb_issendmsg;
        protected global::System.Web.UI.WebControls.TextBox txt_username;
        protected global::System.Web.UI.WebControls.TextBox txt_pwd;
        protected global::System.Web.UI.WebControls.TextBox txt_url;
        protected global::System.Web.UI.WebControls.TextBox txt_testemail;
        protected global::System.Web.UI.WebControls.Button save;
        protected global::System.Web.UI.WebControls.Button test;
    }
}
