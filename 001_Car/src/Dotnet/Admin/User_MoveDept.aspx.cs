/*
 * Moves a set of users, given as comma-separated uids in the query string, into the department
 * chosen from a dropdown. The dropdown is filled only on first load, so the user's choice survives
 * the postback that the update button causes.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using CEWeb;
using System.Web.Security;

namespace Dotnet.Admin
{
    public partial class User_MoveDept : AdmBase
    {
        protected void Page_Load(object sender, EventArgs e)
        {
           
            if (!this.Page.IsPostBack)
            {
                UsersHelper.BindDept(ddl_dept,false);
            }
        }

        protected void update_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(Request.QueryString["uids"]))
            {
                string uids = Request.QueryString["uids"];
                // Only entries that parse as integers are kept; for example, "3,x,5" becomes
                // "3,5".
                uids = string.Join(",", uids.Split(',').Where(s => { int n; return int.TryParse(s, out n); }));

                // The N prefix keeps Unicode department names intact, and doubled quotes keep the
                // value inside its literal.
                string sql = "  update users_users set    department=N'" + ddl_dept.SelectedItem.Value.Replace("'", "''") + "'   where uid in (" + uids + ");";

                DBHelper.Instance.ExeNonquery(sql);

                Helper.Result(this, "操作成功");
            }
             

        }
    }
}
