namespace Dotnet.Admin
{
    public partial class Users_SetRight
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;

        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.Label lbl_username;

        protected global::Dotnetcms.Controls.xMover ctlRoles;

        protected global::System.Web.UI.WebControls.Button Button1;

        protected global::System.Web.UI.WebControls.Button reset;
    }
}
