/*
 * Lists users in a ListView bound to a data source and deletes the users picked on the page. The
 * department dropdown is filled only on first load. The delete button reads the chosen ids from
 * the posted hf_ids field.
 */
using System;
using System.Data;
using System.Linq;

namespace Dotnet.Admin
{
    public partial class Users_Lists : AdmBase
    {
        public string _sql = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!Page.IsPostBack)
            {



                 
                 UsersHelper.BindDept(ddl_dept,true);
                

                 
            }

           
        }

        protected void btn_del_Click(object sender, EventArgs e)
        {

            
            string ids = Request["hf_ids"];

            // A missing field becomes empty, and non-integer entries are dropped; for example,
            // "1,a,2" becomes "1,2". Nothing left means nothing is deleted.
            ids = string.Join(",", (ids ?? "").Split(',').Where(s => { int n; return int.TryParse(s, out n); }));

            if (ids == "")
            {
                return;
            }

            string sql = "";


            // The user rows and their role links are removed in one batch, so no role link is left
            // pointing at a deleted uid.
            sql += " delete from users_users   where uid in (" + ids + ") ; ";

            sql += " delete from users_usersinroles where uid in (" + ids + ") ";


            if (sql != "")
            {
                DBHelper.Instance.ExeNonquery(sql);

                // Rebinding makes the list returned in this response omit the deleted users.
                ListView1.DataBind();

                Helper.Result(this, "操作成功");
            }



        }

        protected void btnsearch_Click(object sender, EventArgs e)
        {

        }
 
    }
}
