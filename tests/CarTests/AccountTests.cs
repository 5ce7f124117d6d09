using System;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Xunit;

// Install, log in and out, deny, password reset, and the car master: the account jobs over HTTP.
[Collection("site")]
public class AccountTests
{
    readonly Site site;

    public AccountTests(Site site) { this.site = site; }

    [Fact]
    public void Install_MadeDatabaseAndRefusesEmptyFieldAndSecondRun()
    {
        Assert.Equal("administrators", site.Scalar("select rolename from users_usersinroles where uid=(select uid from users_users where username='admin')"));
        Assert.Contains("127.0.0.1," + site.SqlPort, File.ReadAllText(Path.Combine(site.Dir, "web.config")));
        var c = site.NewClient();
        var page = c.Get("install/default.aspx");
        Assert.Contains("参数无法为空", c.Post(page, "Button1", ("svr", ""), ("db", "car"), ("uid", "sa"), ("pwd", site.Password)).Body);
        Assert.Contains("参数无法为空", c.Post(page, "Button1", ("svr", "127.0.0.1," + site.SqlPort), ("db", ""), ("uid", "sa"), ("pwd", site.Password)).Body);
        // Every field is valid now, yet the install must still refuse, because the lock file left
        // by the first install is in place.
        var again = c.Post(page, "Button1", ("svr", "127.0.0.1," + site.SqlPort), ("db", "car"), ("uid", "sa"), ("pwd", site.Password));
        Assert.Contains("请先删除install下的lock.txt文件", again.Body);
    }

    [Fact]
    public void Login_AdminLandsOnDefaultAndWrongPasswordIsRefused()
    {
        var c = site.NewClient();
        var bad = c.Login("admin", "wrong");
        // A wrong password shows the page again with 200, while a right one answers 302 Found.
        Assert.Equal(HttpStatusCode.OK, bad.Status);
        Assert.Contains("用户名或者密码错误", bad.Body);
        var ok = c.Login("admin", "123456");
        Assert.Equal(HttpStatusCode.Found, ok.Status);
        Assert.EndsWith("/default.aspx", ok.Location);
    }

    [Fact]
    public void Logout_EndsLoginAndRootDefaultGoesIntoCar()
    {
        var c = site.NewClient();
        c.Login("admin", "123456");
        Assert.EndsWith("/car", c.Get("default.aspx").Location);
        Assert.StartsWith("http://www.vendor-portal.example", c.Get("admin/default.aspx").Location);
        var r = c.Get("logout.aspx");
        Assert.EndsWith("/default.aspx", r.Location);
        Assert.EndsWith("/deny.aspx", c.Get("admin/default.aspx").Location);
    }

    [Fact]
    public void Deny_IsWhereANonAdministratorIsSent()
    {
        site.AddUser("denyuser", "");
        var c = site.NewClient();
        c.Login("denyuser", "123456");
        var r = c.Get("admin/default.aspx");
        Assert.EndsWith("/deny.aspx", r.Location);
        var deny = c.Get("deny.aspx");
        Assert.Equal(HttpStatusCode.OK, deny.Status);
        Assert.Contains("您没有权限访问该页面", deny.Body);
    }

    [Fact]
    public void GetPassword_MailsCodeThatChangepwdTakes()
    {
        site.AddUser("pwuser", "");
        var c = site.NewClient();
        var sent = c.Post(c.Get("getpassword.aspx"), "btn_getpassword", ("myemail", "pwuser@localhost"));
        Assert.Contains("系统已经把账户发送到您的邮件里", sent.Body);
        var mail = site.Mail.WaitFor("pwuser@localhost") ?? "";
        var link = Regex.Match(mail, @"changepwd\.aspx\?uid=(\d+)&code=\w+");
        Assert.True(link.Success);

        var wrong = c.Get("changepwd.aspx?uid=" + link.Groups[1].Value + "&code=0");
        Assert.Contains("修改失败", c.Post(wrong, "btn_submit", ("pwd", "newpw1")).Body);
        var right = c.Get(link.Value);
        Assert.Contains("修改成功", c.Post(right, "btn_submit", ("pwd", "newpw1")).Body);
        var last = "";
        // Each try uses a fresh client with no cookies, so the lockout after six failures must be
        // counted on the server, not in the client's session.
        for (int i = 0; i < 6; i++)
        {
            var cookieless = site.NewClient();
            last = cookieless.Post(cookieless.Get(wrong.Path), "btn_submit", ("pwd", "newpw2")).Body;
        }
        Assert.Contains("你多次修改失败，系统暂停修改密码", last);

        // The new password logs in with 302, and the old one only gets the login page back with
        // 200.
        Assert.Equal(HttpStatusCode.Found, site.NewClient().Login("pwuser", "newpw1").Status);
        Assert.Equal(HttpStatusCode.OK, site.NewClient().Login("pwuser", "123456").Status);
    }

    [Fact]
    public void CarMaster_RunsThenExpiryRedirectsToVendor()
    {
        var c = site.NewClient();
        c.Login("admin", "123456");
        var r = c.Get("car/default.aspx");
        Assert.Equal(HttpStatusCode.Found, r.Status);
        Assert.StartsWith("http://www.vendor.example", r.Location);
    }
}
