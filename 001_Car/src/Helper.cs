/*
 * Shared page utilities: alert scripts, settings read from and written to web.config, connection
 * strings, XML key/value tables, mail sending, string normalizers, a cached query and a hash.
 * GetWebconfig and UpdateWebconfig share configLock, so a read never loads the file while a save
 * is writing it. Mail goes through TrySendmail, which picks SMTP or an EWS SOAP call by the
 * isusenetsendmail setting. Both senders read their server settings from the key/value table in
 * app_data/email.xml and send to the addresses that SplitEmail accepts.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Mail;
using System.Security;
using System.Security.Cryptography;
using System.Text;
using System.Web;
using System.Web.Caching;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Xml;

public class Helper
{
    private static readonly object configLock = new object();
    private const string EmailXml = "~/app_data/email.xml";

    public static void Result(Page page, string msg)
    {
        Result(page, msg, null);
    }

    public static void Result(Page page, string msg, string url)
    {
        // JavaScriptStringEncode escapes quotes and line breaks, so the message cannot end the
        // quoted JavaScript string.
        string script = "alert('" + HttpUtility.JavaScriptStringEncode(msg) + "');";
        if (url != null)
        {
            // With a url, the alert is followed by navigation, which runs once the user dismisses
            // the alert, because alert blocks the script.
            script += "window.location='" + HttpUtility.JavaScriptStringEncode(url) + "';";
        }
        // The fixed type and key "result" mean a second call in the same request is ignored, so
        // only the first registered message is shown.
        page.ClientScript.RegisterStartupScript(typeof(Helper), "result", script, true);
    }

    public static void ResultRefresh(Page page, string msg)
    {
        // RawUrl keeps the query string, so the page reloads with the same arguments after the
        // alert.
        Result(page, msg, page.Request.RawUrl);
    }

    public static void Refresh()
    {
        // Redirect with one argument ends the response, so code after the call does not run.
        HttpContext.Current.Response.Redirect(HttpContext.Current.Request.RawUrl);
    }

    // web.config is read from the file, so that a value saved is seen in the same request
    public static string GetWebconfig(string key)
    {
        lock (configLock)
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(HttpContext.Current.Server.MapPath("~/web.config"));
            XmlElement node = FindSetting(doc, key);
            // A missing key or a missing appSettings section gives "", which the flag properties
            // below read as off.
            return node == null ? "" : node.GetAttribute("value");
        }
    }

    // saved through the configuration API, which Mono re-reads without restarting the application
    public static void UpdateWebconfig(string key, string value)
    {
        lock (configLock)
        {
            // "~" opens the web.config at the application root.
            Configuration config = WebConfigurationManager.OpenWebConfiguration("~");
            if (config.AppSettings.Settings[key] == null)
            {
                config.AppSettings.Settings.Add(key, value);
            }
            else
            {
                config.AppSettings.Settings[key].Value = value;
            }
            // Modified writes only the changed settings.
            config.Save(ConfigurationSaveMode.Modified);
        }
    }

    private static XmlElement FindSetting(XmlDocument doc, string key)
    {
        XmlElement settings = doc.DocumentElement["appSettings"];
        if (settings == null)
        {
            return null;
        }
        foreach (XmlNode node in settings.ChildNodes)
        {
            XmlElement add = node as XmlElement;
            // Only add elements count, and the first one whose key matches wins when a key is
            // repeated.
            if (add != null && add.Name == "add" && add.GetAttribute("key") == key)
            {
                return add;
            }
        }
        return null;
    }

    public static string GetCon()
    {
        return GetCon("connectionString");
    }

    public static string GetCon(string name)
    {
        // An unknown name makes the indexer return null, so this line throws
        // NullReferenceException.
        return ConfigurationManager.ConnectionStrings[name].ConnectionString;
    }

    public static DataSet Readxml(string path)
    {
        DataSet ds = new DataSet();
        ds.ReadXml(HttpContext.Current.Server.MapPath(path));
        return ds;
    }

    public static DataTable ReadConfigXml(string path)
    {
        // Only the first table of the file is used; ReadConfigValue treats its first column as the
        // key and its second as the value.
        return Readxml(path).Tables[0];
    }

    public static string ReadConfigValue(DataTable dt, string key)
    {
        // A linear scan where the first matching row wins; no match gives "".
        foreach (DataRow dr in dt.Rows)
        {
            if (dr[0].ToString() == key)
            {
                return dr[1].ToString();
            }
        }
        return "";
    }

    public static bool IsSendmail
    {
        get
        {
            return (GetWebconfig("issendmail") == "1");
        }
    }

    public static bool IsUseAd
    {
        get
        {
            return (GetWebconfig("isusead") == "1");
        }
    }

    public static void Sendmail(string to, string subject, string body)
    {
        TrySendmail(to, subject, body);
    }

    // the callers send after their update is saved: a failed mail must not stop the page
    internal static bool TrySendmail(string to, string subject, string body)
    {
        try
        {
            // Any value other than "1", including a missing setting, selects EWS.
            if (GetWebconfig("isusenetsendmail") == "1")
            {
                SendmailViaNet(to, subject, body);
            }
            else
            {
                SendmailViaEWS(to, subject, body);
            }
            return true;
        }
        catch (Exception ex)
        {
            // The failure goes only to the trace listeners; callers see just false.
            System.Diagnostics.Trace.WriteLine("Sendmail: " + ex.Message);
            return false;
        }
    }

    public static void SendmailViaNet(string to, string subject, string body)
    {
        List<string> list = SplitEmail(to);
        // When no address is valid, nothing is sent and no error is raised, so TrySendmail still
        // returns true.
        if (list.Count == 0)
        {
            return;
        }
        DataTable dt = ReadConfigXml(EmailXml);
        MailMessage msg = new MailMessage();
        msg.From = new MailAddress(ReadConfigValue(dt, "mail"), ReadConfigValue(dt, "friendlyname"), Encoding.UTF8);
        foreach (string s in list)
        {
            msg.To.Add(s);
        }
        msg.Subject = subject;
        msg.SubjectEncoding = Encoding.UTF8;
        msg.Body = body;
        msg.BodyEncoding = Encoding.UTF8;
        msg.IsBodyHtml = true;

        int port;
        // A missing or non-numeric port falls back to 25.
        if (!int.TryParse(ReadConfigValue(dt, "port"), out port))
        {
            port = 25;
        }
        SmtpClient client = new SmtpClient(ReadConfigValue(dt, "smtp"), port);
        client.EnableSsl = (ReadConfigValue(dt, "isssl") == "1");
        // Credentials are set only when a username is configured.
        if (ReadConfigValue(dt, "username") != "")
        {
            client.Credentials = new NetworkCredential(ReadConfigValue(dt, "username"), ReadConfigValue(dt, "password"));
        }
        client.Send(msg);
        msg.Dispose();
    }

    // EWS CreateItem as a plain SOAP request
    public static void SendmailViaEWS(string to, string subject, string body)
    {
        List<string> list = SplitEmail(to);
        if (list.Count == 0)
        {
            return;
        }
        DataTable dt = ReadConfigXml(EmailXml);
        string version = ReadConfigValue(dt, "ews_exchangeversion");
        string from = ReadConfigValue(dt, "ews_mail");

        StringBuilder sb = new StringBuilder();
        sb.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
        sb.Append("<soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:t=\"http://schemas.microsoft.com/exchange/services/2006/types\" xmlns:m=\"http://schemas.microsoft.com/exchange/services/2006/messages\">");
        // The RequestServerVersion header is sent only when ews_exchangeversion is set.
        if (version != "")
        {
            sb.Append("<soap:Header><t:RequestServerVersion Version=\"" + SecurityElement.Escape(version) + "\" /></soap:Header>");
        }
        // SendAndSaveCopy with the sentitems folder both sends the message and keeps a copy in the
        // sender's Sent Items.
        sb.Append("<soap:Body><m:CreateItem MessageDisposition=\"SendAndSaveCopy\">");
        sb.Append("<m:SavedItemFolderId><t:DistinguishedFolderId Id=\"sentitems\" /></m:SavedItemFolderId>");
        sb.Append("<m:Items><t:Message>");
        sb.Append("<t:Subject>" + SecurityElement.Escape(subject) + "</t:Subject>");
        // Escape turns the HTML into entity text, so the markup travels as the element's text, and
        // BodyType HTML tells the server to render it as HTML.
        sb.Append("<t:Body BodyType=\"HTML\">" + SecurityElement.Escape(body) + "</t:Body>");
        sb.Append("<t:ToRecipients>");
        foreach (string s in list)
        {
            sb.Append("<t:Mailbox><t:EmailAddress>" + SecurityElement.Escape(s) + "</t:EmailAddress></t:Mailbox>");
        }
        sb.Append("</t:ToRecipients>");
        if (from != "")
        {
            sb.Append("<t:From><t:Mailbox><t:EmailAddress>" + SecurityElement.Escape(from) + "</t:EmailAddress></t:Mailbox></t:From>");
        }
        sb.Append("</t:Message></m:Items></m:CreateItem></soap:Body></soap:Envelope>");

        byte[] data = Encoding.UTF8.GetBytes(sb.ToString());
        HttpWebRequest request = (HttpWebRequest)WebRequest.Create(ReadConfigValue(dt, "ews_exchangewebservice"));
        request.Method = "POST";
        request.ContentType = "text/xml; charset=utf-8";
        request.Credentials = new NetworkCredential(ReadConfigValue(dt, "ews_username"), ReadConfigValue(dt, "ews_password"), ReadConfigValue(dt, "ews_domain"));
        // The length is the UTF-8 byte count, not the string length, so non-ASCII subjects are
        // counted correctly.
        request.ContentLength = data.Length;
        using (Stream stream = request.GetRequestStream())
        {
            stream.Write(data, 0, data.Length);
        }

        XmlDocument doc = new XmlDocument();
        // GetResponse throws WebException on an HTTP error status, and that exception reaches
        // TrySendmail's catch.
        using (WebResponse response = request.GetResponse())
        {
            doc.Load(response.GetResponseStream());
        }
        // EWS can return HTTP 200 with an error for a single item, so each response message's
        // ResponseClass is checked, and the first Error becomes an exception.
        foreach (XmlElement message in doc.GetElementsByTagName("CreateItemResponseMessage", "http://schemas.microsoft.com/exchange/services/2006/messages"))
        {
            if (message.GetAttribute("ResponseClass") == "Error")
            {
                throw new Exception("EWS: " + message.InnerText);
            }
        }
    }

    private static List<string> SplitEmail(string s)
    {
        List<string> list = new List<string>();
        foreach (string part in (s ?? "").Split(new char[] { ';', ',', ' ' }, StringSplitOptions.RemoveEmptyEntries))
        {
            string mail = part.Trim();
            // IndexOf <= 0 drops entries with no @ or with @ first; repeats are dropped ignoring
            // case, keeping the first spelling.
            if (mail.IndexOf('@') <= 0 || list.Exists(m => string.Equals(m, mail, StringComparison.OrdinalIgnoreCase)))
            {
                continue;
            }
            try
            {
                // The MailAddress constructor serves only as a validator: on a FormatException the
                // entry is dropped silently.
                new MailAddress(mail);
                list.Add(mail);
            }
            catch (FormatException)
            {
            }
        }
        return list;
    }

    public static string FormatEmail(string s)
    {
        return string.Join(";", SplitEmail(s).ToArray());
    }

    // keeps one token per position: what is not a number becomes 0
    public static string FormatIds(string s)
    {
        // Null or "" gives "0"; " 3, abc,4.50" gives "3,0,4.50", because decimal parsing keeps the
        // written scale.
        string[] ids = (s ?? "").Split(',');
        for (int i = 0; i < ids.Length; i++)
        {
            decimal d;
            ids[i] = ids[i].Trim();
            if (!decimal.TryParse(ids[i], System.Globalization.NumberStyles.Number, System.Globalization.CultureInfo.InvariantCulture, out d))
            {
                ids[i] = "0";
            }
            else
            {
                // Printing the parsed value in invariant culture makes each token a plain numeric
                // literal; e.g. "+7" becomes "7", while "1e3" fails the Number style and becomes
                // "0".
                ids[i] = d.ToString(System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        return string.Join(",", ids);
    }

    public static void FillTimes(DropDownList ddl)
    {
        // 48 entries, from 00:00 to 23:30 in half-hour steps; items are appended, so a second call
        // adds them again.
        for (int h = 0; h < 24; h++)
        {
            ddl.Items.Add(h.ToString("00") + ":00");
            ddl.Items.Add(h.ToString("00") + ":30");
        }
    }

    public static object GetCache(string key, string sql)
    {
        object o = HttpRuntime.Cache[key];
        if (o == null)
        {
            o = DBHelper.Instance.ExeDataSet(sql);
            // Absolute one-minute expiry with no sliding: readers within that time get the same
            // DataSet object, so a change one caller makes to it is seen by the others.
            HttpRuntime.Cache.Insert(key, o, null, DateTime.Now.AddMinutes(1), Cache.NoSlidingExpiration);
        }
        return o;
    }

    public static string Encrypt(string s)
    {
        using (MD5 md5 = MD5.Create())
        {
            // Encoding.Unicode is UTF-16LE, so the hash differs from one over the UTF-8 bytes of
            // the same text; the result is 16 hex pairs joined by '-', 47 characters.
            return BitConverter.ToString(md5.ComputeHash(Encoding.Unicode.GetBytes(s)));
        }
    }
}
