/*
 * Maintains the role list: roles are added from a textbox and deleted by ids posted in hf_ids.
 * Both actions end with a redirect to the same URL, so refreshing the page does not repost. Every
 * postback removes the "role" cache entry, so role data cached under that key is built again.
 */
using System;
using System.Data;
using System.Linq;

namespace Dotnet.Admin
{
    public partial class Users_Role : System.Web.UI.Page
    {


        string sql = "";
        protected void Page_Load(object sender, EventArgs e)
        {

            if (this.Page.IsPostBack)
            {
                Cache.Remove("role");
            }
          

        }

        protected void lb_delete_Click(object sender, EventArgs e)
        {

            string ids = Request["hf_ids"];
            // A missing field becomes empty, and non-integer entries are dropped before the ids
            // enter the statement.
            ids = string.Join(",", (ids ?? "").Split(',').Where(s => { int n; return int.TryParse(s, out n); }));
            sql = " delete from users_roles where id in (" + ids + ")";
            // When no valid id remains, no statement is sent, but the redirect below still
            // happens.
            if (ids != "")
            {
                DBHelper.Instance.ExeNonquery(sql);
            }

            Response.Redirect(Request.Url.PathAndQuery);
        }

        protected void btn_add_Click(object sender, EventArgs e)
        {
            // The name is stored as a Unicode literal with doubled quotes; nothing here checks for
            // an existing role of the same name.
            sql = " insert into users_roles (rolename) values(N'" + txt_catname.Text.Replace("'", "''") + "') ";
            DBHelper.Instance.ExeNonquery(sql);
            Response.Redirect(Request.Url.PathAndQuery);
        }
    }
}
