using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

// Mail through Exchange: with isusenetsendmail 0 the password-reset mail goes by EWS to the stand-in
// stubs/Exchange (port TEST_PORT_BASE + 88), and the code in it sets a new password at changepwd.aspx.
[Collection("site")]
public class ExchangeMailTests
{
    readonly Site site;

    public ExchangeMailTests(Site site) { this.site = site; }

    [Fact]
    public void GetPassword_MailsCodeThroughExchange()
    {
        int port = int.Parse(Environment.GetEnvironmentVariable("TEST_PORT_BASE") ?? "18000") + 88;
        string stub = Path.Combine(site.Root, "stubs", "Exchange"), dll = Path.Combine(stub, "bin", "Debug", "net10.0", "Exchange.dll");
        string outbox = Path.Combine(site.RunDir, "outbox"), xml = Path.Combine(site.Dir, "app_data", "email.xml");
        if (!File.Exists(dll)) Process.Start(new ProcessStartInfo("dotnet", "build \"" + stub + "\" -v q -nologo") { UseShellExecute = false }).WaitForExit();
        var ews = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" --port " + port + " --user ews:Ews_pw1 --outbox \"" + outbox + "\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
        var saved = File.ReadAllBytes(xml);
        try
        {
            ews.StandardOutput.ReadLine(); // "... listening on ..."
            var set = new Dictionary<string, string> {
                { "ews_exchangewebservice", "http://127.0.0.1:" + port + "/EWS/Exchange.asmx" },
                { "ews_username", "ews" }, { "ews_password", "Ews_pw1" }, { "ews_domain", "CORP" } };
            var ds = new DataSet();
            ds.ReadXml(xml);
            foreach (DataRow r in ds.Tables[0].Rows) if (set.ContainsKey(r[0].ToString())) r[1] = set[r[0].ToString()];
            ds.WriteXml(xml);
            site.SetAppSetting("isusenetsendmail", "0");
            site.AddUser("ewsuser", "");

            var c = site.NewClient();
            var sent = c.Post(c.Get("getpassword.aspx"), "btn_getpassword", ("myemail", "ewsuser@localhost"));
            Assert.Contains("系统已经把账户发送到您的邮件里", sent.Body);
            var mail = File.ReadAllText(Directory.GetFiles(outbox).Single());
            Assert.StartsWith("To: ewsuser@localhost", mail);
            var link = Regex.Match(mail, @"changepwd\.aspx\?uid=\d+&code=\w+");
            Assert.Contains("修改成功", c.Post(c.Get(link.Value), "btn_submit", ("pwd", "ewspw1")).Body);
            Assert.Equal(HttpStatusCode.Found, site.NewClient().Login("ewsuser", "ewspw1").Status);
        }
        finally
        {
            site.SetAppSetting("isusenetsendmail", "1");
            File.WriteAllBytes(xml, saved);
            ews.Kill();
        }
    }
}
