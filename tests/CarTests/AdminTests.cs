using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Web;
using System.Xml;
using Xunit;

// The admin pages (admin/): the jobs of the pages without AdmBase, and the AdmBase redirects.
[Collection("site")]
public class AdminTests
{
    const string ContentPrefix = "ctl00$ContentPlaceHolder1$";
    readonly Site site;

    public AdminTests(Site site) { this.site = site; }

    string Setting(string key)
    {
        var doc = new XmlDocument();
        doc.Load(Path.Combine(site.Dir, "web.config"));
        // The key sits inside single quotes in the XPath, so it must not contain one; a key that
        // is not there gives null.
        var n = (XmlElement)doc.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']");
        return n == null ? null : n.GetAttribute("value");
    }

    static bool Checked(Response page, string id)
    {
        // Takes the first input whose name ends with id; no match gives an empty string, which
        // reads as unchecked.
        return Regex.Match(page.Body, "<input[^>]*name=\"[^\"]*" + id + "\"[^>]*>").Value.Contains("checked");
    }

    [Fact]
    public void ApplySetting_TurnsCarChoiceOnAndOff()
    {
        var c = site.NewClient();
        var page = c.Get("admin/ApplySetting.aspx");
        bool was = Checked(page, "cb_allow_select_car");
        // Flips the box and then back, so the setting ends as it began and other tests see it
        // unchanged.
        foreach (var on in new[] { !was, was })
        {
            // An unchecked box is posted with an empty value.
            Assert.Contains("操作成功", c.Post(page, "__EVENTTARGET=" + ContentPrefix + "cb_allow_select_car", (ContentPrefix + "cb_allow_select_car", on ? "on" : "")).Body);
            Assert.Equal(on ? "1" : "0", Setting("allow_apply_select_car"));
            page = c.Get("admin/ApplySetting.aspx");
            Assert.Equal(on, Checked(page, "cb_allow_select_car"));
        }
    }

    [Fact]
    public void CarMgr_SetsTheDefaultDriverOfEachCar()
    {
        site.AddUser("mgrdriver1", "车队", "Drivers");
        site.AddUser("mgrdriver2", "车队", "Drivers");
        // Both cars start without a driver: duid -1 and an empty name.
        site.Query("insert into car_lists(carname,carnum,num,duid,dusername) values('mgrcar1','A1',5,-1,'')");
        site.Query("insert into car_lists(carname,carnum,num,duid,dusername) values('mgrcar2','A2',7,-1,'')");
        var c = site.NewClient();
        foreach (var car in new[] { "mgrcar1", "mgrcar2" })
        {
            var grid = c.Get("admin/car_mgr.aspx");
            var row = Regex.Match(grid.Body, @"Edit\$(\d+)&#39;\)"">Edit</a></td><td>" + car + "</td>").Groups[1].Value;
            var edit = c.Post(grid, "__EVENTTARGET=" + ContentPrefix + "GridView1", ("__EVENTARGUMENT", "Edit$" + row));
            var ddl = Regex.Match(edit.Body, "<select name=\"([^\"]*ddl_drivers)\"[^>]*>(.*?)</select>", RegexOptions.Singleline);
            var opts = Regex.Matches(ddl.Groups[2].Value, "<option value=\"(\\d+)\">([^<]*)</option>").Cast<Match>().ToList();
            // First and last option, so the two cars get different drivers whenever the list holds
            // more than one.
            var pick = car == "mgrcar1" ? opts.First() : opts.Last();
            // Regex.Match takes the first ctl00 postback of the grid on the edited page as the
            // update link.
            var update = Regex.Match(edit.Body, @"__doPostBack\(&#39;([^&]*GridView1\$ctl\d+\$ctl00)&#39;").Groups[1].Value;
            c.Post(edit, "__EVENTTARGET=" + update, (ddl.Groups[1].Value, pick.Groups[1].Value));
            var saved = site.Query("select duid, dusername from car_lists where carname='" + car + "'").Rows[0];
            Assert.Equal(pick.Groups[1].Value, saved["duid"].ToString());
            Assert.Equal(pick.Groups[2].Value, saved["dusername"].ToString());
        }
    }

    [Fact]
    public void UsersRole_AddsAndDeletesRoles()
    {
        var c = site.NewClient();
        // The second name carries a quote, which the page must store as typed; 302 Found means the
        // role was added.
        foreach (var role in new[] { "roletest1", "role'test2" })
            Assert.Equal(HttpStatusCode.Found, c.Post(c.Get("admin/Users_Role.aspx"), ContentPrefix + "btn_add", (ContentPrefix + "txt_catname", role)).Status);
        var ids = site.Query("select id from users_roles where rolename like 'role%test%'").Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString()).ToList();
        Assert.Equal(2, ids.Count);

        c.Post(c.Get("admin/Users_Role.aspx"), "__EVENTTARGET=" + ContentPrefix + "lb_delete", ("hf_ids", string.Join(",", ids)));
        Assert.Equal(0, Convert.ToInt32(site.Scalar("select count(*) from users_roles where rolename like 'role%test%'")));
    }

    [Fact]
    public void UsersQuery_ListsUsersByDepartmentAndByRole()
    {
        // qa1 and qb1 are in QueryRole and in different departments, while qa2 is only in the
        // first department: that gives 2 in the first department, 1 in the second and 2 in the
        // role.
        site.AddUser("qa1", "查询部甲", "QueryRole");
        site.AddUser("qa2", "查询部甲");
        site.AddUser("qb1", "查询部乙", "QueryRole");
        site.Query("insert into users_dept(catname) values(N'查询部甲'); insert into users_dept(catname) values(N'查询部乙')");
        site.Query("insert into users_roles(rolename) values('QueryRole')");
        var c = site.NewClient();
        var firstDept = c.Get("admin/Users_Query.aspx?t=dept&name=" + HttpUtility.UrlEncode("查询部甲"));
        Assert.Contains("人数：2", firstDept.Body);
        Assert.Contains("qa2", firstDept.Body);
        var secondDept = c.Post(firstDept, "__EVENTTARGET=lb_lists", ("lb_lists", "查询部乙"));
        Assert.Contains("人数：1", secondDept.Body);
        Assert.Contains("qb1", secondDept.Body);

        var role = c.Get("admin/Users_Query.aspx?name=QueryRole");
        Assert.Contains("人数：2", role.Body);
        Assert.DoesNotContain("qa2", role.Body);
        // A department that does not exist selects nothing in the list and shows no users.
        var none = c.Get("admin/Users_Query.aspx?t=dept&name=nosuchdept");
        Assert.DoesNotContain("selected", none.Body);
        Assert.DoesNotContain("qa1", none.Body);
    }

    [Fact]
    public void ResetDept_RebuildsOneRowPerDepartment()
    {
        site.AddUser("rd1", "重建部甲");
        site.AddUser("rd2", "重建部甲");
        site.AddUser("rd3", "重建部乙");
        var c = site.NewClient();
        // Three users in two departments must give exactly one row for each department, not one
        // for each user.
        Assert.Contains("操作成功", c.Post(c.Get("admin/reset_dept.aspx"), "Button2").Body);
        Assert.Equal(1, Convert.ToInt32(site.Scalar("select count(*) from users_dept where catname=N'重建部甲'")));
        Assert.Equal(1, Convert.ToInt32(site.Scalar("select count(*) from users_dept where catname=N'重建部乙'")));
    }

    [Fact]
    public void UserTB_CopiesUsersAndRolesFromAppform()
    {
        // appform holds the car users as they are (so their uids stay) and two more
        site.Query("create database appform", "master");
        site.Query("create table users_users (username nvarchar(50) NOT NULL, password nvarchar(50) NULL, displayname nvarchar(50) NULL, staffcode nvarchar(50) NULL, tel nvarchar(50) NULL, fax nvarchar(50) NULL, email nvarchar(100) NULL, title nvarchar(50) NULL, department nvarchar(100) NULL, mobile nvarchar(50) NULL, sex nvarchar(10) NULL, company nvarchar(100) NULL, intro ntext NULL, pinyin nvarchar(50) NULL, avtor nvarchar(200) NULL)", "appform");
        site.Query("create table users_usersinroles (uid int NOT NULL, rolename nvarchar(50) NOT NULL)", "appform");
        // appform's users_users has no uid column, so the roles below name users by row order: uid
        // 1 is admin, tb1 is carUserCount + 1 and tb2 is carUserCount + 2.
        site.Query("insert into users_users select username, password, displayname, staffcode, tel, fax, email, title, department, mobile, sex, company, intro, pinyin, avtor from car.dbo.users_users order by uid", "appform");
        int carUserCount = Convert.ToInt32(site.Scalar("select count(*) from users_users", "appform"));
        site.Query("insert into users_users(username,displayname) values('tb1','tb1'); insert into users_users(username,displayname) values('tb2','tb2')", "appform");
        site.Query("insert into users_usersinroles values(1,'administrators'); insert into users_usersinroles values(" + (carUserCount + 1) + ",'Drivers'); insert into users_usersinroles values(" + (carUserCount + 2) + ",'O''Neil')", "appform");

        var c = site.NewClient();
        Assert.Contains("操作成功", c.Post(c.Get("admin/UserTB.aspx"), "tb_user").Body);
        Assert.Equal(carUserCount + 2, Convert.ToInt32(site.Scalar("select uid from users_users where username='tb2'")));
        Assert.Equal(1, Convert.ToInt32(site.Scalar("select uid from users_users where username='admin'")));
        // Copying roles twice must not duplicate a role, so admin still holds administrators once.
        for (int i = 0; i < 2; i++)
            Assert.Contains("操作成功", c.Post(c.Get("admin/UserTB.aspx"), "btn_role").Body);
        Assert.Equal(1, Convert.ToInt32(site.Scalar("select count(*) from users_usersinroles where uid=1 and rolename='administrators'")));
        Assert.Equal("Drivers", site.Scalar("select rolename from users_usersinroles where uid=" + (carUserCount + 1)));
        Assert.Equal("O'Neil", site.Scalar("select rolename from users_usersinroles where uid=" + (carUserCount + 2)));
    }

    [Fact]
    public void AboutIntro_Shows()
    {
        var r = site.NewClient().Get("admin/About_Intro.aspx");
        Assert.Equal(HttpStatusCode.OK, r.Status);
        Assert.Contains("用车管理系统", r.Body);
    }

    public static readonly TheoryData<string> AdmBasePages = new TheoryData<string>
    {
        "default.aspx", "Users_Lists.aspx", "Users_Import_Data.aspx?types=users", "Users_SetRight.aspx?id=1",
        "Users_SetRight.aspx?uids=1,2", "User_MoveDept.aspx?uids=1", "Users_Xfpinyin.aspx",
        "Config_Email.aspx", "Config_Email_EWS.aspx", "Config_Msg.aspx", "Setting_Tool.aspx"
    };

    [Theory, MemberData(nameof(AdmBasePages))]
    public void AdmBase_AdministratorIsSentToTheVendor(string page)
    {
        var c = site.NewClient();
        c.Login("admin", "123456");
        Assert.StartsWith("http://www.vendor-portal.example", c.Get("admin/" + page).Location);
    }

    [Theory, MemberData(nameof(AdmBasePages))]
    public void AdmBase_NonAdministratorIsDenied(string page)
    {
        // Each page gets its own user from the letters of its name, so
        // Users_SetRight.aspx?uids=1,2 gives plainUsersSetRightaspxuids.
        var user = "plain" + Regex.Replace(page, "[^A-Za-z]", "");
        site.AddUser(user, "", "Drivers");
        var c = site.NewClient();
        c.Login(user, "123456");
        Assert.EndsWith("/deny.aspx", c.Get("admin/" + page).Location);
    }
}
