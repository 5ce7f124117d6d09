/*
 * Checks directory login against the Ldap stub. A wrong password is refused and must leave no row
 * in users_users. The right password redirects to default.aspx and creates a local user whose
 * display name is the login name. The finally block turns directory login off again and waits for
 * the stub to exit.
 */
using System.Net;
using Xunit;

// The login page's directory way in (isusead 1) against the LDAP stand-in stubs/Ldap on TEST_PORT_BASE + 89.
[Collection("site")]
public class LdapLoginTests
{
    readonly Site site;

    public LdapLoginTests(Site site) { this.site = site; }

    [Fact]
    public void Login_DirectoryAccountIsSignedInAndMadeAUserWrongPasswordIsRefused()
    {
        int port = site.PortBase + 89;
        var ldap = site.StartStub("Ldap", "--port " + port + " --user li:Li_pw1");
        try
        {
            site.SetAppSetting("isusead", "1");
            site.SetAppSetting("ad_path", "LDAP://127.0.0.1:" + port + "/DC=corp,DC=local");
            var c = site.NewClient();
            Assert.Contains("登录失败", c.Login("li", "wrong").Body);
            // Scalar returns null only when no row exists, so this proves the refused attempt
            // created no local account.
            Assert.Null(site.Scalar("select uid from users_users where username='li'"));
            var ok = c.Login("li", "Li_pw1");
            Assert.Equal(HttpStatusCode.Found, ok.Status);
            Assert.EndsWith("/default.aspx", ok.Location);
            Assert.Equal("li", site.Scalar("select displayname from users_users where username='li'"));
        }
        finally
        {
            site.SetAppSetting("isusead", "0");
            site.SetAppSetting("ad_path", "LDAP://127.0.0.1");
            ldap.Kill();
            ldap.WaitForExit();
        }
    }
}
