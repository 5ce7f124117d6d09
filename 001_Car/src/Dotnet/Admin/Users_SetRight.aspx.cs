/*
 * Assigns roles with an xMover control: its left list holds available roles and its right list
 * holds chosen ones. The query string picks the mode: id for one user, uids for a comma-separated
 * batch. On first load all roles go left. For a single user, the current roles are taken off the
 * left, and a startup script adds them to the right list in the browser. Button1 passes one user's
 * chosen roles to UsersHelper.UpdateUserRoles, or, for a batch, adds each chosen role to each user
 * lacking it. Reset deletes every batch user's roles and then inserts the chosen set.
 */
using System;
using System.Collections;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Xml.Linq;
using Dotnetcms.Controls;
using System.Collections.Generic;

namespace Dotnet.Admin
{
    public partial class Users_SetRight :AdmBase
    {
        /// <summary>
        /// Both fields are read from the query string on every request, postbacks included, so the
        /// click handlers see them.
        /// </summary>
        private int uid = 0;
        private string uids = "";
        protected void Page_Load(object sender, EventArgs e)
        {



            if (!string.IsNullOrEmpty(Request.QueryString["id"]))
            {
                // int.Parse throws when id is present but not an integer.
                uid = int.Parse(Request.QueryString["id"]);

            }

            if (!string.IsNullOrEmpty(Request.QueryString["uids"]))
            {
                // Only integer entries are kept, so the split below yields no empty or non-numeric
                // uid.
                uids = string.Join(",", Request.QueryString["uids"].Split(',').Where(s => { int n; return int.TryParse(s, out n); }));

            }

            // The lists are built only on first load; the click handlers read the user's choices
            // from ctlRoles.RightItems.
            if (!Page.IsPostBack)
            { 

            DataTable dt = UsersHelper.GetAllRoles();

            ArrayList lefts = new ArrayList();

            //取左侧数据
            foreach (DataRow dr in dt.Rows)
            {
                // Every role name starts out as available on the left.
                lefts.Add(dr["rolename"].ToString());

            }
 
            if (uid > 0)
            {
                lbl_username.Text = UsersHelper.GetUserInfoById(uid).Rows[0]["displayname"].ToString();
                // Reset stays hidden in single-user mode unless uids is also present, in which
                // case the block below shows it again.
                reset.Visible = false;

                

                // Roles come back as one semicolon-separated string. Empty pieces, such as the one
                // after a trailing ';' in "a;b;", are skipped below.
                string[] rights = UsersHelper.GetUserRolesString(uid).Split(';');


                
                //取右侧数据
               
                string script = "<script>";

                foreach (string right in rights)
                {
                    if (right != "")
                    {
                        // JavaScriptStringEncode keeps quotes in a role name from breaking the
                        // script literal. The right list box is found by the control's ClientID
                        // plus "_rightlstbox".
                        script += "AddListItem( document.getElementById('" + ctlRoles.ClientID + "_rightlstbox') ,'" + HttpUtility.JavaScriptStringEncode(right) + "', '" + HttpUtility.JavaScriptStringEncode(right) + "');";

                        // ArrayList.Remove drops the first equal entry, so an assigned role does
                        // not appear on both sides.
                        lefts.Remove(right);
                    }
                }


                script += "</script>";


 
                ctlRoles.LeftListDataSource = lefts;
                ctlRoles.RightListDataSource = rights;



                ctlRoles.DataBind();

                // The script registered under "registerSelected" fills the right list once the
                // page loads in the browser.
                Page.RegisterStartupScript("registerSelected", script);

            }

            #region 重置角色


            if (uids != "")
            {
               
                // Batch mode shows every role as available, since each user in the batch may hold
                // different roles.
                ctlRoles.LeftListDataSource = lefts;
              
                ctlRoles.DataBind();

               // 给予提示
                Button1.Attributes.Add("onclick", "return confirm('更新角色会保留原有角色');");
                // The confirm prompts tell the admin that update keeps existing roles while reset
                // deletes them all.
                reset.Attributes.Add("onclick", "return confirm('重置角色会删除原有所有的角色');");
                reset.Visible = true;
            }

            #endregion

            }

        }
 

        protected void Button1_Click(object sender, EventArgs e)
        {
            ArrayList rights = new ArrayList();

          


            // Each right-hand item's text is taken as the role name.
            foreach (ListItem item in ctlRoles.RightItems)
            {

                rights.Add(item.Text);

            }

            string[] roles = (string[])rights.ToArray(typeof(string));
           


            // A single id takes precedence; batch handling runs only when id is absent or not
            // positive.
            if (uid > 0)
            {

                UsersHelper.UpdateUserRoles(uid, roles);
                 Helper.ResultRefresh(this, "操作成功");


            }
            else if (uids != "")
            {
                string sqladd = "";

             

                string[] suids = uids.Split(',');


                // One guarded insert is built for each role and user pair; for example, 2 roles
                // and 3 users give 6 statements, all sent as one batch.
                foreach (string roleName in roles)
                {


                    foreach (string suid in suids)
                    {
                        if (roleName != "" && suid != "")
                        {
                            sqladd += " if(not exists(select * from users_usersinroles where uid=" + suid + " and rolename='"+roleName.Replace("'", "''")+"' ))\r\n"+
	                              
                                    " begin\r\n"+ 
                                    " insert into users_usersinroles(uid,rolename) values(" + suid + ",'" + roleName.Replace("'", "''") + "' )\r\n" +
                                    " end  ; ";
                        }
                    }
                    
                }


                // With no role chosen, nothing is sent and no message appears.
                if (sqladd != "")
                {
                    DBHelper.Instance.ExeNonquery(sqladd);

                    Helper.ResultRefresh(this, "操作成功,您可以点击具体用户的角色来查看效果");
                
                }

            }


        }

        protected void reset_Click(object sender, EventArgs e)
        {

            // 直接重写uid的角色
            if (uids != "")
            {
                // All roles of the batch users are deleted first. If no role is chosen, these
                // users end with none.
                DBHelper.Instance.ExeNonquery(" delete from users_usersinroles where uid in (" + uids + ") ");

                string sql = "";

              



                string[] suids = uids.Split(',');


                foreach (ListItem item in ctlRoles.RightItems)
                {
                    if (item.Text != "")
                    {
                        foreach (string suid in suids)
                        {
                            // Inserts need no existence check because each user's links were just
                            // deleted, and each role name appears once per user unless the right
                            // list repeats it.
                            sql += "  insert into users_usersinroles(uid,rolename) values(" + suid + ",'" + item.Text.Replace("'", "''") + "' );   ";
                        }
                    }
                }

 
                if (sql != "")
                {
                    DBHelper.Instance.ExeNonquery(sql);
                }


                // The success message is shown even when no insert was sent.
                Helper.ResultRefresh(this, "操作成功,您可以点击具体用户的角色来查看效果");

            }
        }
    }
}
