/*
 * Static helpers for the car pages: date and status formatting, cached driver and car lists,
 * absolute URL building, and filling the approver drop-downs. Each Bind method reads group
 * headings from a text file under app_data and fetches a multi-table DataSet for the current user.
 * It then adds an orange, empty-valued heading item before each table's rows, so the headings in
 * the file must follow the table order. GetAuditUser1 and GetAuditUser2 split approvers into
 * groups around the user's own department, with same-department members first.
 */
using System;
using System.Linq;
using System.Web;
using System.Data;
using System.IO;

/// <summary>
/// Holds no state; all caching is left to Helper.GetCache.
/// </summary>
public class CarHelper
{
    /// <summary>
    /// A DBNull from a data row turns into "" and returns "". Any other value is parsed in the
    /// current culture and reformatted as yyyy-MM-dd.
    /// </summary>
    public static string FormatDt(object dt)
    {
        string date = dt.ToString();
        if (date == "")
        {
            return "";
        }

        return DateTime.Parse(date).ToString("yyyy-MM-dd");
    }

    /// <summary>
    /// Lists members of the Drivers role under the cache key "drivers". The `as` cast gives null if
    /// the cached object is not a DataSet.
    /// </summary>
    public static DataSet GetDrivers()
    {
        string sql = @"
select users_users.uid, users_users.displayname as username from users_users where uid in (
select uid from users_usersinroles where rolename='Drivers'
) ";

        return Helper.GetCache("drivers", sql) as DataSet;
    }

    /// <summary>
    /// Cars ordered by name, cached under the key "car".
    /// </summary>
    public static DataSet GetCar()
    {
        string sql = " select id,carname from car_lists order by carname asc ";

        return Helper.GetCache("car", sql) as DataSet;
    }

    /// <summary>
    /// Read from configuration on every access.
    /// </summary>
    public static string ApiKey
    {
        get
        {
            return Helper.GetWebconfig("apikey");

        }
    }

    /// <summary>
    /// Maps a booking status code to colored HTML: 1 is "normal" in green, 2 or 4 "cancelled" in
    /// red, 3 or 5 "updated" in orange. Any other code returns "".
    /// </summary>
    public static string FormatEnum(string status)
    {
        if (status == "1")
        {
            return "<font color=green>正常</font>";

        }
        else if (status == "2" || status == "4")
        {
            return "<font color=red>已经取消</font>";
        }
        else if (status == "3" || status == "5")
        {
            return "<font color=orange>已经更新</font>";
        }

        return "";
    }

    public static string GetFullUrl( string url)
    {
        if (HttpContext.Current.Request.Url.IsDefaultPort)
        {
            return HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Host + AppHelper.GetAppPath() + url;
        }
        else
        {

            return HttpContext.Current.Request.Url.Scheme + "://" + HttpContext.Current.Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + AppHelper.GetAppPath() + url;
        }

    }

    
    /// <summary>
    /// Not cached, unlike the driver and car lists. The group by folds the duplicate rows the role
    /// join can produce into one "department-displayname" entry per user.
    /// </summary>
    public static DataSet GetAdminOperateUser()
    {
        
    string sql = @"  

select  department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where rolename='admin operator'  
group by displayname ,department  ,users_users.uid  

";
    return DBHelper.Instance.ExeDataSet(sql);
       
    
    }


    /// <summary>
    /// Needs at least three lines in audit_text_cn.txt, one per table from GetAuditUser1. Heading
    /// items carry an empty value, which keeps them apart from user ids and from the "0" choice.
    /// </summary>
    public static void BindAuditUser1(System.Web.UI.WebControls.DropDownList ddl_to)
    {
        string path = "~/app_data/audit_text_cn.txt";
        string[] groupTitles = System.IO.File.ReadAllLines(HttpContext.Current.Server.MapPath(path));
        DataSet ds = GetAuditUser1(UserHelper.GetUserId);

        DataTable dt1 = ds.Tables[0];
        DataTable dt2 = ds.Tables[1];
        DataTable dt3 = ds.Tables[2];

        System.Web.UI.WebControls.ListItem item1 = new System.Web.UI.WebControls.ListItem(groupTitles[0], "");
        item1.Attributes.Add("style", "color:orange");
        ddl_to.Items.Add(item1);

        foreach (DataRow dr in dt1.Rows)
        {
            ddl_to.Items.Add(new System.Web.UI.WebControls.ListItem(dr["displayname"].ToString(), dr["uid"].ToString()));
        }

        System.Web.UI.WebControls.ListItem item2 = new System.Web.UI.WebControls.ListItem(groupTitles[1], "");
        item2.Attributes.Add("style", "color:orange");
        ddl_to.Items.Add(item2);
        foreach (DataRow dr in dt2.Rows)
        {
            ddl_to.Items.Add(new System.Web.UI.WebControls.ListItem(dr["displayname"].ToString(), dr["uid"].ToString()));
        }

        System.Web.UI.WebControls.ListItem item3 = new System.Web.UI.WebControls.ListItem(groupTitles[2], "");
        item3.Attributes.Add("style", "color:orange");
        ddl_to.Items.Add(item3);
        foreach (DataRow dr in dt3.Rows)
        {
            ddl_to.Items.Add(new System.Web.UI.WebControls.ListItem(dr["displayname"].ToString(), dr["uid"].ToString()));
        }
    }


    /// <summary>
    /// Same pattern as BindAuditUser1, but with four headings from audit_text_cn2.txt for the four
    /// tables of GetAuditUser2.
    /// </summary>
    public static void BindAuditUser2(System.Web.UI.WebControls.DropDownList ddl_to)
    {
        string path = "~/app_data/audit_text_cn2.txt";
        string[]groupTitles = System.IO.File.ReadAllLines (HttpContext.Current.Server.MapPath( path ));
        DataSet ds = GetAuditUser2(UserHelper.GetUserId);

        DataTable dt0 = ds.Tables[0];
        DataTable dt1 = ds.Tables[1];
        DataTable dt2 = ds.Tables[2];
        DataTable dt3 = ds.Tables[3];

        System.Web.UI.WebControls.ListItem item1 = new System.Web.UI.WebControls.ListItem(groupTitles[0], "");
        item1.Attributes.Add("style", "color:orange");
        ddl_to.Items.Add(item1);

        foreach (DataRow dr in dt0.Rows)
        {
            ddl_to.Items.Add(new System.Web.UI.WebControls.ListItem(dr["displayname"].ToString(), dr["uid"].ToString()));
        }

        System.Web.UI.WebControls.ListItem item2 = new System.Web.UI.WebControls.ListItem(groupTitles[1], "");
        item2.Attributes.Add("style", "color:orange");
        ddl_to.Items.Add(item2);
        foreach (DataRow dr in dt1.Rows)
        {
            ddl_to.Items.Add(new System.Web.UI.WebControls.ListItem(dr["displayname"].ToString(), dr["uid"].ToString()));
        }


        System.Web.UI.WebControls.ListItem item3 = new System.Web.UI.WebControls.ListItem(groupTitles[2], "");
        item3.Attributes.Add("style", "color:orange");
        ddl_to.Items.Add(item3);
        foreach (DataRow dr in dt2.Rows)
        {
            ddl_to.Items.Add(new System.Web.UI.WebControls.ListItem(dr["displayname"].ToString(), dr["uid"].ToString()));
        }


        System.Web.UI.WebControls.ListItem item4 = new System.Web.UI.WebControls.ListItem(groupTitles[3], "");
        item4.Attributes.Add("style", "color:orange");
        ddl_to.Items.Add(item4);
        foreach (DataRow dr in dt3.Rows)
        {
            ddl_to.Items.Add(new System.Web.UI.WebControls.ListItem(dr["displayname"].ToString(), dr["uid"].ToString()));
        }
    }

    /// <summary>
    /// Looks up the user's department, using "" when there is no row or the column is null, and
    /// doubles single quotes so it fits inside the SQL literals. The batch returns four tables in
    /// this order: managers of the same department, admin or general managers, managers of other
    /// departments, and the audit role.
    /// </summary>
    public static DataSet GetAuditUser2(int uid)
    {
        object department = DBHelper.Instance.ExeScalar(" select department from users_users where uid=" + uid);
        if (!(department != null && department != DBNull.Value))
        {
            department = "";
        }
        department = department.ToString().Replace("'", "''");


        string sql = "";
        sql += @"
           
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='manager') and department='" + department + @"'
group by displayname ,department  ,users_users.uid           
            ";



    sql += @"  

select  department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where rolename='admin manager' or rolename='general manager'
group by displayname ,department  ,users_users.uid  

";


    sql += @"
           
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='manager') and department<>'" + department + @"'
group by displayname ,department  ,users_users.uid           
            ";



    sql += @"
           
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='audit')  
group by displayname ,department  ,users_users.uid           
            ";

        return DBHelper.Instance.ExeDataSet(sql);
    }

    /// <summary>
    /// Uses the same department lookup as GetAuditUser2. It returns three tables: supervisors of
    /// the same department, supervisors of other departments, and the audit role.
    /// </summary>
    public static DataSet GetAuditUser1(int uid)
    {

        object department = DBHelper.Instance.ExeScalar(" select department from users_users where uid=" + uid);
        if (!(department != null && department != DBNull.Value))
        {
            department = "";
        }
        department = department.ToString().Replace("'", "''");


        string sql = "";
        sql += @"
           
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='Supervisor') and department='" + department + @"'
group by displayname ,department  ,users_users.uid           
            ";



        sql += @"
           
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='Supervisor') and department<>'" + department + @"'
group by displayname ,department  ,users_users.uid           
            ";

        sql += @" 
select department+'-'+displayname as displayname ,users_users.uid from users_users left join users_usersinroles
on users_users.uid=users_usersinroles.uid
where (rolename='audit')  
group by displayname ,department  ,users_users.uid     ";

        return DBHelper.Instance.ExeDataSet(sql);
    }


}
