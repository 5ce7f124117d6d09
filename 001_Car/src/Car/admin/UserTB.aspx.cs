/*
 * Copies user data from the appform database into the car database on two admin buttons. The user
 * button replaces car's users table wholesale with appform's rows. The role button adds each
 * appform uid and role pair that car does not have yet. Existing pairs, and pairs that exist only
 * in car, are left alone.
 */
using System;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Car.admin
{
    public partial class UserTb : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void tb_user_Click(object sender, EventArgs e)
        {
            // Truncate and insert-select run as one batch. The column-less select * requires both
            // tables to have the same columns in the same order.
            string sql = "truncate table car.dbo.users_users;  insert into car.dbo.users_users select * from appform.dbo.users_users ";
            DBHelper.Instance.ExeNonquery(sql);
            Helper.Result(this, "操作成功");

        }

        protected void btn_role_Click(object sender, EventArgs e)
        {
            // 取源表
            string sql = " select uid, rolename from appform.dbo.users_usersinroles ";
            DataSet ds = DBHelper.Instance.ExeDataSet(sql);
            sql = "";  
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                string uid = dr["uid"].ToString();
                // Single quotes are doubled so a role name stays inside its SQL string literal.
                string rolename = dr["rolename"].ToString().Replace("'", "''");

                // The not-exists guard lets the button run again without creating duplicate pairs.
                // Each source row adds one guarded statement, and all of them are sent together
                // below.
                sql += " if(not exists (select * from users_usersinroles where uid="+uid+" and rolename='"+rolename+"' )) "+
                       "begin insert into users_usersinroles(uid,rolename) values ("+uid+",'"+rolename+"') end; ";

 
            }
          DBHelper.Instance.ExeNonquery(sql);
            Helper.Result(this, "操作成功");
 
        }

    }
}
