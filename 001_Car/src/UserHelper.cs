/*
 * Reads the signed-in user from the current request. The user id is parsed from the authentication
 * ticket's name, the display name comes from users_users, and role membership is checked against
 * the semicolon list that UsersHelper builds.
 */
using System;
using System.Data;
using System.Web;

public class UserHelper
{
    // the forms-authentication ticket's name is the uid
    public static int GetUserId
    {
        get
        {
            HttpContext context = HttpContext.Current;
            if (context == null || context.User == null || !context.User.Identity.IsAuthenticated)
            {
                // No request, no user, or an unauthenticated user gives 0, and so does a ticket
                // name that is not an integer.
                return 0;
            }
            int uid;
            return int.TryParse(context.User.Identity.Name, out uid) ? uid : 0;
        }
    }

    public static string GetUserName
    {
        get
        {
            DataTable dt = UsersHelper.GetUserInfoById(GetUserId);
            if (dt.Rows.Count == 0)
            {
                return "";
            }
            string name = dt.Rows[0]["displayname"].ToString();
            // An empty displayname falls back to the username.
            return name != "" ? name : dt.Rows[0]["username"].ToString();
        }
    }

    public static bool IsInRole(string role)
    {
        return IsInAnyRoles(role);
    }

    // roles as "a;b;", compared ignoring case
    public static bool IsInAnyRoles(string roles)
    {
        string[] mine = UsersHelper.GetUserRolesString(GetUserId).Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        foreach (string role in roles.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
        {
            foreach (string m in mine)
            {
                // Both sides are trimmed and compared ignoring case, so "Admin ; driver" matches a
                // stored "admin".
                if (string.Equals(m.Trim(), role.Trim(), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
        }
        return false;
    }
}
