/*
 * Handles the login form. A click first clears the session, then checks the user name and password
 * either against the directory account (when Helper.IsUseAd is set) or through UsersHelper.Login.
 * On success it redirects to the URL that FormsAuthentication.GetRedirectUrl returns for the user
 * id.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace Book
{
    public partial class Login : System.Web.UI.Page
    {
        protected void Page_Load(object sender, EventArgs e)
        {
        }
        protected void Button1_Click(object sender, EventArgs e)
        {
            // Drops any earlier session before the new sign-in attempt; ASP.NET discards the
            // session at the end of this request.
            Session.Abandon();
            if (Helper.IsUseAd)
            {
                bool issuccess = ADHelper.LoginByAccount(txt_username.Text, txt_pwd.Text);
                if (!issuccess)
                {
                    Helper.Result(this, "登录失败");

                }
                else
                {
                    // The directory has already accepted the password, so only the user name is
                    // passed on to look up the local user id.
                    int uid = UsersHelper.LoginAd(txt_username.Text);
                    Response.Redirect(FormsAuthentication.GetRedirectUrl(uid.ToString(), true));
                   
                }
            }
            else
            {
                LoginForm();
            }

           
        }
        public void LoginForm()
        {
            int uid = UsersHelper.Login(txt_username.Text, txt_pwd.Text);
            // Only a positive id counts as a match; zero or a negative id shows the error message.
            if (uid > 0)
            {

                Response.Redirect(FormsAuthentication.GetRedirectUrl(uid.ToString(), true));//是否记住
            }
            else
            {
                Helper.Result(this, "用户名或者密码错误");
            }
        }
    }
}
