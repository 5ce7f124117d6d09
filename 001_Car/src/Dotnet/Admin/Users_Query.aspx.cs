/*
 * Shows users grouped by department when t is "dept", otherwise by role. On first load the list
 * box is filled with department or role names, and the item whose value equals the decoded name
 * query value is preselected. On every request the SqlDataSource select command is then set for
 * the selected item. The Selected event writes the resulting row count to a literal.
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

namespace Dotnet.Admin
{
    public partial class Users_Query : System.Web.UI.Page
    {

        /// <summary>
        /// sql holds the query InitListBox runs; t and key are refreshed from the query string on
        /// every load.
        /// </summary>
        string sql = "";

        string t = "";
        string key = "";
        protected void Page_Load(object sender, EventArgs e)
        {
            t = Request.QueryString["t"];
            key = Server.UrlDecode(Request.QueryString["name"]);
            if (!this.Page.IsPostBack)
            {
                InitListBox();
                try
                {
                    int i = 0;
                    // The index is counted by hand; the first item whose value matches is
                    // selected. With no match, nothing is preselected.
                    foreach (ListItem liTemp in lb_lists.Items)
                    {
                        if (liTemp.Value == key)
                        {
                            lb_lists.SelectedIndex = i;
                            break;
                        }
                        i++;
                    }

                }
                catch { }
            }


            // This runs on postbacks as well, so the grid's command always follows the item
            // currently selected in the list box.
            if (Request.QueryString["t"] == "dept")
            {
                // Department mode matches the user's department text exactly, with single quotes
                // doubled inside the literal.
                SqlDataSource1.SelectCommand = " SELECT Username as 登录名, DisplayName as 显示名,Department as 部门,Email as 邮件  FROM [users_users] where department='" + lb_lists.SelectedValue.Replace("'", "''") + "' ";

            }
            else
            {
                // Role mode selects users whose uid has a link row carrying the selected role
                // name.
                SqlDataSource1.SelectCommand = " SELECT Username as 登录名, DisplayName as 显示名,Department as 部门,Email as 邮件  FROM [users_users]  where uid in ( select uid from users_usersinroles where rolename='" + lb_lists.SelectedValue.Replace("'", "''") + "' ) ";

            }



        }

        public void InitListBox()
        {

            if (Request.QueryString["t"] == "dept")
            {
                // Departments are ordered by orderid first and then by name; roles are ordered by
                // name only.
                sql = " select catname as name from users_dept order by orderid asc, name asc  ";

            }
            else
            {

                sql = " select rolename  as name from users_roles order by  rolename asc  ";
            }




            DataSet ds = DBHelper.Instance.ExeDataSet(sql);

            lb_lists.DataSource = ds;

            // Text and value are both the name, so the selected value is the very string the
            // filters compare against.
            lb_lists.DataTextField = "name";
            lb_lists.DataValueField = "name";
            lb_lists.DataBind();


        }

        protected void lb_lists_SelectedIndexChanged(object sender, EventArgs e)
        {

            // Clearing DataSource leaves the grid fed only by its data source control. The command
            // is then set exactly as in Page_Load for the selected item.
            GridView1.DataSource = null;
            if (Request.QueryString["t"] == "dept")
            {
                SqlDataSource1.SelectCommand = " SELECT Username as 登录名, DisplayName as 显示名,Department as 部门,Email as 邮件  FROM [users_users] where department='" + lb_lists.SelectedValue.Replace("'", "''") + "' ";

            }
            else
            {
                SqlDataSource1.SelectCommand = " SELECT Username as 登录名, DisplayName as 显示名,Department as 部门,Email as 邮件  FROM [users_users]  where uid in ( select uid from users_usersinroles where rolename='" + lb_lists.SelectedValue.Replace("'", "''") + "' ) ";

            }

        }

        protected void SqlDataSource1_Selected(object sender, SqlDataSourceStatusEventArgs e)
        {
            // The count shown is the number of rows the select reported for the grid.
            lt_number.Text = e.AffectedRows.ToString();
        }
    }
}
