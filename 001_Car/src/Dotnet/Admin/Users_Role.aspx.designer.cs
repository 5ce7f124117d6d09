namespace Dotnet.Admin
{
    public partial class Users_Role
    {
        protected global::System.Web.UI.WebControls.LinkButton lb_delete;

        protected global::System.Web.UI.WebControls.TextBox txt_catname;

        protected global::System.Web.UI.WebControls.RequiredFieldValidator RequiredFieldValidator1;

        protected global::System.Web.UI.WebControls.Button btn_add;

        protected global::System.Web.UI.WebControls.GridView RoleList;

        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
