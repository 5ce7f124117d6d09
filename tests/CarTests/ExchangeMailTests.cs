/*
 * Runs the password-reset flow end to end with mail delivered through the EWS stub named Exchange
 * instead of SMTP. The test starts the stub, points email.xml and web.config at it and asks for a
 * reset for a new user. It then reads the one message the stub wrote to its outbox, follows the
 * changepwd link in it and logs in with the new password. The finally block restores the old
 * settings and kills the stub, so later tests in the shared site collection get SMTP delivery
 * again.
 */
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
        int port = site.PortBase + 88;
        string outbox = Path.Combine(site.RunDir, "outbox"), xml = Path.Combine(site.Dir, "app_data", "email.xml");
        var ews = site.StartStub("Exchange", "--port " + port + " --user ews:Ews_pw1 --outbox \"" + outbox + "\"");
        // The raw bytes are kept so that the finally block can restore email.xml exactly, because
        // SetEmailSettings rewrites the whole file.
        var saved = File.ReadAllBytes(xml);
        try
        {
            site.SetEmailSettings(("ews_exchangewebservice", "http://127.0.0.1:" + port + "/EWS/Exchange.asmx"),
                ("ews_username", "ews"), ("ews_password", "Ews_pw1"), ("ews_domain", "CORP"));
            site.SetAppSetting("isusenetsendmail", "0");
            site.AddUser("ewsuser", "");

            var c = site.NewClient();
            var sent = c.Post(c.Get("getpassword.aspx"), "btn_getpassword", ("myemail", "ewsuser@localhost"));
            Assert.Contains("系统已经把账户发送到您的邮件里", sent.Body);
            // Single() fails the test if the stub wrote no message or more than one.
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
