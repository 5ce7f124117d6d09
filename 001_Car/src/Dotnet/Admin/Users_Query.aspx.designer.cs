namespace Dotnet.Admin
{
    public partial class Users_Query
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;

        protected global::System.Web.UI.WebControls.ListBox lb_lists;

        protected global::System.Web.UI.WebControls.Literal lt_number;

        protected global::System.Web.UI.WebControls.GridView GridView1;

        protected global::System.Web.UI.WebControls.SqlDataSource SqlDataSource1;
    }
}
