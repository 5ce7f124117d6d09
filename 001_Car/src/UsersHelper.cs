/*
 * Stores accounts and roles in users_users and users_usersinroles, and signs users in with forms
 * authentication. Both login paths resolve a uid and hand it to SetLogin, which writes the uid as
 * the auth cookie name that UserHelper reads back. Password reset takes two steps. SendCode mails
 * each account for an address a link carrying a code derived from its stored password hash. GetPwd
 * accepts a new password only if recomputing that code from the current stored hash gives the same
 * value.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Web;
using System.Web.Security;
using System.Web.UI.WebControls;

public class UsersHelper
{
    public static int Login(string username, string password)
    {
        object o = DBHelper.Instance.ExeScalar(" select uid from users_users where username=@username and password=@password ",
            new SqlParameter[] { new SqlParameter("@username", username), new SqlParameter("@password", Helper.Encrypt(password)) });
        return SetLogin(o);
    }

    // the account was checked by ADHelper; a first login adds it to users_users
    public static int LoginAd(string username)
    {
        string sql = " select uid from users_users where username=@username ";
        object o = DBHelper.Instance.ExeScalar(sql, new SqlParameter[] { new SqlParameter("@username", username) });
        if (o == null || o == DBNull.Value)
        {
            // displayname starts as the username; SCOPE_IDENTITY returns the new uid as a decimal,
            // which Convert.ToInt32 in SetLogin accepts.
            o = DBHelper.Instance.ExeScalar(" insert into users_users(username,displayname) values(@username,@username); select SCOPE_IDENTITY() ",
                new SqlParameter[] { new SqlParameter("@username", username) });
        }
        return SetLogin(o);
    }

    private static int SetLogin(object uid)
    {
        if (uid == null || uid == DBNull.Value)
        {
            return 0;
        }
        int id = Convert.ToInt32(uid);
        // The second argument, true, makes the cookie persist across browser sessions.
        FormsAuthentication.SetAuthCookie(id.ToString(), true);
        return id;
    }

    public static void Logout()
    {
        FormsAuthentication.SignOut();
        // Session is null where session state is off, so the check avoids a
        // NullReferenceException.
        if (HttpContext.Current.Session != null)
        {
            HttpContext.Current.Session.Abandon();
        }
    }

    public static DataTable GetUserInfoById(int uid)
    {
        return DBHelper.Instance.ExeDataSet(" select * from users_users where uid=@uid ",
            new SqlParameter[] { new SqlParameter("@uid", uid) }).Tables[0];
    }

    // the code is a hash of the current password: it stops working once the password changes
    private static string GetCode(int uid, string password)
    {
        // With the dashes removed, the code is 32 uppercase hex digits; since the connection
        // string is part of the hashed text, the code also changes when the connection string
        // does.
        return Helper.Encrypt(uid + "|" + password + "|" + Helper.GetCon()).Replace("-", "");
    }

    public static bool SendCode(string email)
    {
        DataTable dt = DBHelper.Instance.ExeDataSet(" select uid, username, password from users_users where email=@email ",
            new SqlParameter[] { new SqlParameter("@email", email) }).Tables[0];
        // An empty address returns false even if accounts have an empty email; several accounts
        // sharing one address each get their own link in one message.
        if (email == "" || dt.Rows.Count == 0)
        {
            return false;
        }
        string body = "";
        foreach (DataRow dr in dt.Rows)
        {
            int uid = Convert.ToInt32(dr["uid"]);
            string url = CarHelper.GetFullUrl("changepwd.aspx?uid=" + uid + "&code=" + GetCode(uid, dr["password"].ToString()));
            // The username is HTML-encoded; the url holds only a number and hex digits.
            body += "账户：" + HttpUtility.HtmlEncode(dr["username"].ToString()) + "<br/>修改密码：<a href='" + url + "'>" + url + "</a><br/><br/>";
        }
        return Helper.TrySendmail(email, "找回密码", body);
    }

    public static bool GetPwd(int uid, string code, string password)
    {
        DataTable dt = DBHelper.Instance.ExeDataSet(" select password from users_users where uid=@uid ",
            new SqlParameter[] { new SqlParameter("@uid", uid) }).Tables[0];
        // The comparison is case-sensitive against GetCode's uppercase hex; an unknown uid or a
        // wrong code returns false and changes nothing.
        if (dt.Rows.Count == 0 || code != GetCode(uid, dt.Rows[0]["password"].ToString()))
        {
            return false;
        }
        DBHelper.Instance.ExeNonquery(" update users_users set password=@password where uid=@uid ",
            new SqlParameter[] { new SqlParameter("@password", Helper.Encrypt(password)), new SqlParameter("@uid", uid) });
        return true;
    }

    public static void BindDept(DropDownList ddl, bool addAll)
    {
        ddl.DataSource = DBHelper.Instance.ExeDataSet(" select catname from users_dept order by orderid asc, catname asc ");
        ddl.DataTextField = "catname";
        ddl.DataValueField = "catname";
        ddl.DataBind();
        if (addAll)
        {
            // Inserted after DataBind, because binding replaces the items; "全部" carries the value
            // "".
            ddl.Items.Insert(0, new ListItem("全部", ""));
        }
    }

    public static DataTable GetAllRoles()
    {
        // Served through the one-minute shared cache, so a newly added role may take up to a
        // minute to appear, and every caller shares the same table.
        DataSet ds = Helper.GetCache("role", " select id, rolename from users_roles order by rolename asc ") as DataSet;
        return ds.Tables[0];
    }

    public static string GetUserRolesString(int uid)
    {
        DataTable dt = DBHelper.Instance.ExeDataSet(" select rolename from users_usersinroles where uid=@uid ",
            new SqlParameter[] { new SqlParameter("@uid", uid) }).Tables[0];
        string roles = "";
        foreach (DataRow dr in dt.Rows)
        {
            // Every name is followed by ';', e.g. admin and driver give "admin;driver;", the form
            // IsInAnyRoles splits.
            roles += dr["rolename"] + ";";
        }
        return roles;
    }

    public static void UpdateUserRoles(int uid, string[] roles)
    {
        // Replaces rather than merges: all of the user's rows are deleted first, then each name is
        // inserted in its own call with no transaction. A failure part-way leaves only the roles
        // inserted so far.
        DBHelper.Instance.ExeNonquery(" delete from users_usersinroles where uid=@uid ", new SqlParameter[] { new SqlParameter("@uid", uid) });
        HashSet<string> added = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (string role in roles)
        {
            // e.g. {"Admin","admin",""} inserts one row, Admin.
            if (role == "" || !added.Add(role))
            {
                continue;
            }
            DBHelper.Instance.ExeNonquery(" insert into users_usersinroles(uid,rolename) values(@uid,@rolename) ",
                new SqlParameter[] { new SqlParameter("@uid", uid), new SqlParameter("@rolename", role) });
        }
    }
}
