/*
 * Handles a password change for the uid and code given in the query string, limiting tries through
 * a per-uid counter in the ASP.NET cache.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;

namespace Worklog
{
    public class chagepwd : System.Web.UI.Page
    {
        protected HtmlHead Head1;
        protected HtmlForm form1;
        protected TextBox pwd;
        protected Button btn_submit;
        protected RequiredFieldValidator RequiredFieldValidator3;

        protected void Page_Load(object sender, EventArgs e)
        {

        }

        protected void btn_submit_Click(object sender, EventArgs e)
        {

            string uid = Request.QueryString["uid"];
            string code = Request.QueryString["code"];
            string newPassword = pwd.Text;
            // The first try stores 0, each later try adds 1, and each insert restarts the
            // 20-minute sliding expiry. Tries 1 to 7 reach GetPwd, and the 8th finds 6 stored and
            // is refused. Successful tries count too.
            string key = "changepwd_c" + uid;
            if (Cache[key] != null)
            {
                int attemptCount=int.Parse(Cache[key].ToString());
                if (attemptCount>5)
                {
                    Helper.Result(this,"你多次修改失败，系统暂停修改密码");
                    return ;
                }
                attemptCount++;
                Cache.Insert(key, attemptCount, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(20));
            }
            else
            {
                Cache.Insert(key, 0, null, System.Web.Caching.Cache.NoAbsoluteExpiration, TimeSpan.FromMinutes(20));
            }

            // GetPwd gets the uid, the code and the new password, and its true or false picks the
            // message shown.
            if (UsersHelper.GetPwd(int.Parse(uid),code,newPassword))
            {
                Helper.Result(this, "修改成功");
            }
            else
            {
                Helper.Result(this, "修改失败");
            }

        }
    }
}
