/*
 * Builds one running copy of the web site for a test collection and gives tests the tools to drive
 * it. Site copies the site tree to a temporary folder, starts local SMTP and SMS listeners and
 * writes their addresses into the copied settings. It then runs start.sh and submits the install
 * form so the database exists; Dispose stops everything and deletes the folder. Client acts as a
 * cookie-keeping browser that rebuilds each page's form from its HTML, Response holds one answer,
 * and Listener records the mail and SMS traffic the site sends. Every test shares one Site, so any
 * setting a test changes stays in force until that test puts it back.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Web;
using System.Xml;
using Xunit;

// The site started as ./start.sh starts it, from a temporary copy of 001_Car/site, with the
// database made through install/default.aspx. Ports: TEST_PORT_BASE (default 18000) + 80 (http),
// + 90 (fastcgi), + 33 (SQL Server stand-in), + 25 (SMTP listener), + 26 (SMS gateway listener).
public sealed class Site : IDisposable
{
    /// <summary>
    /// Root is the folder holding start.sh. Dir is the copied site that the settings helpers edit,
    /// and RunDir is handed to start.sh as RUN_DIR; both lie under one temporary folder. Password
    /// is the sa password given to the install form and used by Query.
    /// </summary>
    public readonly string Root, Dir, RunDir, Password = "Car_sa_Pw1";
    public readonly int PortBase, HttpPort, SqlPort;
    public readonly Listener Mail, Sms;

    public Site()
    {
        // An unset TEST_PORT_BASE falls back to the default, while a non-numeric value makes
        // int.Parse throw before anything has started.
        int portBase = int.Parse(Environment.GetEnvironmentVariable("TEST_PORT_BASE") ?? "18000");
        PortBase = portBase; HttpPort = portBase + 80; SqlPort = portBase + 33;
        // Walks up from the test binaries' folder until it finds start.sh. At the file-system root
        // GetDirectoryName returns null, so a missing start.sh ends in an exception from
        // Path.Combine rather than an endless loop.
        Root = AppDomain.CurrentDomain.BaseDirectory;
        while (!File.Exists(Path.Combine(Root, "start.sh"))) Root = Path.GetDirectoryName(Root);
        // A new GUID folder per run means runs never share copied files.
        var tmp = Path.Combine(Path.GetTempPath(), "cartest-" + Guid.NewGuid().ToString("N"));
        Dir = Path.Combine(tmp, "site"); RunDir = Path.Combine(tmp, "run");
        Copy(Path.Combine(Root, "001_Car", "site"), Dir);
        // The listeners are bound before start.sh runs, so the site's first message already finds
        // them listening.
        Mail = new Listener(portBase + 25, smtp: true);
        Sms = new Listener(portBase + 26, smtp: false);
        // These settings are written into the copy before the start, so the site reads them from
        // its first request and no restart is needed.
        SetEmailSettings(("smtp", "127.0.0.1"), ("port", (portBase + 25).ToString()));
        SetAppSetting("mobile_url", "http://127.0.0.1:" + (portBase + 26) + "/sms");
        try
        {
            Shell("start", portBase);
            var c = NewClient();
            var page = c.Get("install/default.aspx");
            // SqlClient expects a non-default port as host,port. Only a 302 (Found) counts as
            // success, and the page body goes into the exception to show the installer's message.
            var done = c.Post(page, "Button1", ("svr", "127.0.0.1," + SqlPort), ("db", "car"), ("uid", "sa"), ("pwd", Password));
            if (done.Status != HttpStatusCode.Found) throw new Exception("install failed: " + done.Body);
            // a browser follows the redirect at once, while the application restarts for the new web.config
            var next = c.Get(new Uri(new Uri(Url("install/")), done.Location).PathAndQuery.TrimStart('/'));
            if (next.Status != HttpStatusCode.Found) throw new Exception("page after install: " + next.Status);
        }
        catch
        {
            // A constructor that throws leaves no object for the test framework to dispose, so the
            // script, the listeners and the temporary folder are released here before the
            // exception is rethrown.
            Dispose();
            throw;
        }
    }

    // a user with password 123456, mail <name>@localhost, mobile m-<name>, tel t-<name> and the roles; returns its uid
    public int AddUser(string name, string dept, params string[] roles)
    {
        // The department is written as an N'' literal, so it is stored as Unicode text.
        Query("insert into users_users(username,password,displayname,department,email,mobile,tel) values('" + name +
            "','CE-0B-FD-15-05-9B-68-D6-76-88-88-4D-7A-3D-3E-8C','" + name + "',N'" + dept + "','" + name + "@localhost','m-" + name + "','t-" + name + "')");
        int uid = Convert.ToInt32(Scalar("select uid from users_users where username='" + name + "'"));
        // Each role becomes one users_usersinroles row; with no roles the user gets none.
        foreach (var r in roles) Query("insert into users_usersinroles(uid,rolename) values(" + uid + ",'" + r + "')");
        return uid;
    }

    public string Url(string path) { return "http://127.0.0.1:" + HttpPort + "/" + path; }

    public Client NewClient() { return new Client(this); }

    /// <summary>
    /// Edits the copied web.config in place: it sets the value of the add element with this key, or
    /// appends a new add element under appSettings when the key is missing.
    /// </summary>
    public void SetAppSetting(string key, string value)
    {
        var file = Path.Combine(Dir, "web.config");
        var doc = new XmlDocument();
        doc.Load(file);
        // The key goes into the XPath unescaped, so it must not contain a single quote.
        var n = (XmlElement)doc.SelectSingleNode("/configuration/appSettings/add[@key='" + key + "']");
        if (n == null)
        {
            n = doc.CreateElement("add");
            n.SetAttribute("key", key);
            doc.SelectSingleNode("/configuration/appSettings").AppendChild(n);
        }
        n.SetAttribute("value", value);
        doc.Save(file);
        Thread.Sleep(1000); // the application restarts for the new web.config: a request sent before that gets the old setting
    }

    // sets items of app_data/email.xml, which the site reads at each mail
    public void SetEmailSettings(params (string key, string value)[] items)
    {
        var file = Path.Combine(Dir, "app_data", "email.xml");
        var ds = new DataSet();
        ds.ReadXml(file);
        // The first column of each row is taken as the key and the second as the value. Only keys
        // already present in the file are changed; an unknown key is dropped without error.
        foreach (DataRow r in ds.Tables[0].Rows)
            foreach (var item in items) if (r[0].ToString() == item.key) r[1] = item.value;
        ds.WriteXml(file);
    }

    // starts stubs/<name> (built first when it is not) and waits for the line that says it listens
    public Process StartStub(string name, string args)
    {
        var dir = Path.Combine(Root, "stubs", name);
        // A stub is expected as a Debug build for net10.0 under stubs/<name>. The build runs only
        // when the dll is missing, so an existing build is reused as it is.
        var dll = Path.Combine(dir, "bin", "Debug", "net10.0", name + ".dll");
        if (!File.Exists(dll)) Process.Start(new ProcessStartInfo("dotnet", "build \"" + dir + "\" -v q -nologo") { UseShellExecute = false }).WaitForExit();
        var p = Process.Start(new ProcessStartInfo("dotnet", "\"" + dll + "\" " + args) { UseShellExecute = false, RedirectStandardOutput = true });
        // This read blocks until the stub prints its first line, so the caller gets the process
        // only after the stub reports it is listening; the text of the line is not checked.
        p.StandardOutput.ReadLine();
        return p;
    }

    /// <summary>
    /// Each call opens a new connection as sa to the given database; Fill opens and closes it and
    /// the using disposes it. Statements that return no rows, such as inserts, give an empty table.
    /// </summary>
    public DataTable Query(string sql, string db = "car")
    {
        using (var con = new SqlConnection("server=127.0.0.1," + SqlPort + ";database=" + db + ";uid=sa;pwd=" + Password))
        {
            var t = new DataTable();
            new SqlDataAdapter(sql, con).Fill(t);
            return t;
        }
    }

    /// <summary>
    /// Returns the first column of the first row, or null when there are no rows. A SQL NULL comes
    /// back as DBNull.Value, not null.
    /// </summary>
    public object Scalar(string sql, string db = "car")
    {
        var t = Query(sql, db);
        return t.Rows.Count > 0 ? t.Rows[0][0] : null;
    }

    /// <summary>
    /// The script gets the folders and ports through environment variables. SQL_PORT is the same
    /// SqlPort used by the install form and by Query, so all three reach one database server.
    /// </summary>
    void Shell(string arg, int portBase)
    {
        var p = new ProcessStartInfo("bash", Path.Combine(Root, "start.sh") + " " + arg) { UseShellExecute = false };
        p.EnvironmentVariables["SITE_DIR"] = Dir;
        p.EnvironmentVariables["RUN_DIR"] = RunDir;
        p.EnvironmentVariables["HTTP_PORT"] = HttpPort.ToString();
        p.EnvironmentVariables["FCGI_PORT"] = (portBase + 90).ToString();
        p.EnvironmentVariables["SQL_PORT"] = SqlPort.ToString();
        using (var proc = Process.Start(p))
        {
            proc.WaitForExit();
            if (proc.ExitCode != 0) throw new Exception("start.sh " + arg + " failed");
        }
    }

    /// <summary>
    /// Copies every file and folder recursively. File.Copy does not overwrite, which causes no
    /// trouble because the target folder is new.
    /// </summary>
    static void Copy(string from, string to)
    {
        Directory.CreateDirectory(to);
        foreach (var f in Directory.GetFiles(from)) File.Copy(f, Path.Combine(to, Path.GetFileName(f)));
        foreach (var d in Directory.GetDirectories(from)) Copy(d, Path.Combine(to, Path.GetFileName(d)));
    }

    /// <summary>
    /// Stops the site first, then closes the listeners and deletes the temporary folder. A failing
    /// delete is ignored and leaves the folder behind, but a failing stop throws and skips the
    /// remaining steps.
    /// </summary>
    public void Dispose()
    {
        Shell("stop", PortBase);
        Mail.Dispose();
        Sms.Dispose();
        try { Directory.Delete(Path.GetDirectoryName(Dir), true); } catch { }
    }
}

/// <summary>
/// Every class marked [Collection("site")] gets this one Site instance, built once and disposed
/// after the last of those classes; tests in one collection run one after another.
/// </summary>
[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }

/// <summary>
/// Path is the site-relative request path, kept so that Post can resolve a relative form action.
/// Location stays empty when the answer carried no Location header.
/// </summary>
public sealed class Response
{
    public HttpStatusCode Status;
    public string Location = "", Body = "", Path = "";
}

// A browser: keeps cookies, does not follow redirects, posts the forms the pages serve.
public sealed class Client
{
    readonly Site site;
    readonly HttpClient http;

    public Client(Site site)
    {
        this.site = site;
        // Redirects are not followed, so tests can assert 302 and read Location. The cookie
        // container carries login and session cookies between requests of this client only.
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false });
        // Every request asks the server to close the connection, so no pooled connection is reused
        // from one request to the next.
        http.DefaultRequestHeaders.ConnectionClose = true;
    }

    public Response Get(string path) { return Send(path, new HttpRequestMessage(HttpMethod.Get, site.Url(path))); }

    // Posts the form of page (all its fields, __VIEWSTATE and __EVENTVALIDATION included) with the
    // given fields changed; button is the name of the submit button pressed, or, for a LinkButton
    // or an AutoPostBack control, "__EVENTTARGET=<control name>".
    public Response Post(Response page, string button, params (string name, string value)[] fields)
    {
        var form = Fields(page.Body);
        // The control name is whatever follows the 14-character prefix. For example,
        // "__EVENTTARGET=ctl1" sets __EVENTTARGET to ctl1 and sends no button field.
        if (button != null && button.StartsWith("__EVENTTARGET=")) form["__EVENTTARGET"] = button.Substring(14);
        else if (button != null) form[button] = Value(page.Body, button);
        // The given fields override the page's values and may add fields the page does not have.
        foreach (var f in fields) form[f.name] = f.value;
        // The action comes from the first form tag; with no action the post goes back to the
        // page's own path.
        var action = Regex.Match(page.Body, "<form[^>]*action=\"([^\"]*)\"", RegexOptions.IgnoreCase).Groups[1].Value;
        var path = page.Path;
        if (action != "")
        {
            // Attribute values are HTML-encoded, for example &amp; for &, so the action is decoded
            // before it becomes a path.
            action = HttpUtility.HtmlDecode(action);
            var dir = path.Contains("/") ? path.Substring(0, path.LastIndexOf('/') + 1) : "";
            // Example: page admin/list.aspx with action ./edit.aspx?id=3 gives
            // admin/edit.aspx?id=3, and action /login.aspx gives login.aspx.
            path = action.StartsWith("/") ? action.Substring(1) : dir + action.TrimStart('.', '/');
        }
        var req = new HttpRequestMessage(HttpMethod.Post, site.Url(path)) { Content = new FormUrlEncodedContent(form) };
        return Send(path, req);
    }

    public Response Login(string user, string password)
    {
        // The login page is fetched first so that the post carries its current view state and
        // validation fields.
        var page = Get("login.aspx");
        return Post(page, "Button1", ("txt_username", user), ("txt_pwd", password));
    }

    Response Send(string path, HttpRequestMessage req)
    {
        // Blocks on the async call. The path is recorded so that a later Post based on this
        // response can resolve a relative action.
        var r = http.SendAsync(req).GetAwaiter().GetResult();
        return new Response
        {
            Status = r.StatusCode,
            Location = r.Headers.Location == null ? "" : r.Headers.Location.ToString(),
            Body = r.Content.ReadAsStringAsync().GetAwaiter().GetResult(),
            Path = path
        };
    }

    static string Value(string body, string name)
    {
        // Matches the first input whose name is exactly this one, since the name is regex-escaped.
        // Returns an empty string when there is no such input or it has no value attribute.
        var tag = Regex.Match(body, "<input[^>]*name=\"" + Regex.Escape(name) + "\"[^>]*>").Value;
        return HttpUtility.HtmlDecode(Regex.Match(tag, "value=\"([^\"]*)\"").Groups[1].Value);
    }

    static Dictionary<string, string> Fields(string body)
    {
        var form = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(body, "<input[^>]*>", RegexOptions.IgnoreCase))
        {
            var name = Regex.Match(m.Value, "name=\"([^\"]*)\"").Groups[1].Value;
            var type = Regex.Match(m.Value, "type=\"([^\"]*)\"").Groups[1].Value.ToLower();
            // Buttons are left out because a browser sends only the one pressed, and file inputs
            // are not handled.
            if (name == "" || type == "submit" || type == "button" || type == "image" || type == "file") continue;
            // Unchecked boxes and radios are not sent; "checked" is found by a plain substring
            // test on the tag.
            if ((type == "checkbox" || type == "radio") && !m.Value.Contains("checked")) continue;
            // A later input with the same name overwrites an earlier one, so each name carries one
            // value.
            form[name] = HttpUtility.HtmlDecode(Regex.Match(m.Value, "value=\"([^\"]*)\"").Groups[1].Value);
        }
        foreach (Match m in Regex.Matches(body, "<select[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</select>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
        {
            var opts = Regex.Matches(m.Groups[2].Value, "<option([^>]*)>", RegexOptions.IgnoreCase).Cast<Match>().ToList();
            // Takes the option marked selected, otherwise the first one; a select with no options
            // adds nothing.
            var sel = opts.FirstOrDefault(o => o.Groups[1].Value.Contains("selected")) ?? opts.FirstOrDefault();
            if (sel != null) form[m.Groups[1].Value] = HttpUtility.HtmlDecode(Regex.Match(sel.Groups[1].Value, "value=\"([^\"]*)\"").Groups[1].Value);
        }
        foreach (Match m in Regex.Matches(body, "<textarea[^>]*name=\"([^\"]*)\"[^>]*>(.*?)</textarea>", RegexOptions.Singleline | RegexOptions.IgnoreCase))
            form[m.Groups[1].Value] = HttpUtility.HtmlDecode(m.Groups[2].Value.TrimStart('\r', '\n'));
        return form;
    }
}

// A local SMTP server or SMS gateway (plain HTTP POST) that keeps what it receives, decoded.
public sealed class Listener : IDisposable
{
    readonly TcpListener tcp;
    /// <summary>
    /// Messages stay in arrival order and are never removed, so WaitFor can also match a message
    /// left by an earlier test.
    /// </summary>
    public readonly ConcurrentQueue<string> Received = new ConcurrentQueue<string>();

    public Listener(int port, bool smtp)
    {
        tcp = new TcpListener(IPAddress.Loopback, port);
        tcp.Start();
        // Listens on loopback only and accepts connections in an endless loop on a background
        // thread, serving each one on its own background thread. Dispose stops the listener, which
        // makes AcceptTcpClient throw and ends the loop.
        new Thread(() =>
        {
            try { while (true) { var c = tcp.AcceptTcpClient(); new Thread(() => Serve(c, smtp)) { IsBackground = true }.Start(); } }
            catch { }
        }) { IsBackground = true }.Start();
    }

    // Waits up to 10 s for a message that contains text.
    public string WaitFor(string text)
    {
        for (int i = 0; i < 100; i++)
        {
            // Scans from the oldest message, so the earliest match is returned.
            var m = Received.FirstOrDefault(x => x.Contains(text));
            if (m != null) return m;
            Thread.Sleep(100);
        }
        return null;
    }

    void Serve(TcpClient c, bool smtp)
    {
        using (c)
        {
            var s = c.GetStream();
            var r = new StreamReader(s, Encoding.ASCII);
            var w = new StreamWriter(s, Encoding.ASCII) { AutoFlush = true, NewLine = "\r\n" };
            if (!smtp)
            {
                string line; int len = 0;
                // Reads the request headers up to the blank line and keeps only Content-Length;
                // without that header the body is taken as empty.
                while (!string.IsNullOrEmpty(line = r.ReadLine()))
                    if (line.StartsWith("Content-Length:", StringComparison.OrdinalIgnoreCase)) len = int.Parse(line.Substring(15).Trim());
                var buf = new char[len];
                // Read may return fewer characters than asked, so the loop repeats until len
                // characters are read. With ASCII decoding, bytes and characters count the same.
                for (int n = 0; n < len; ) n += r.Read(buf, n, len - n);
                // The whole form body is stored as one URL-decoded UTF-8 string, with + read as
                // space. For example, x=a%20b&y=c is stored as x=a b&y=c.
                Received.Enqueue(HttpUtility.UrlDecode(new string(buf), Encoding.UTF8));
                // Answers 200 with a one-character body and closes the connection.
                w.Write("HTTP/1.1 200 OK\r\nContent-Length: 1\r\nConnection: close\r\n\r\n0");
                return;
            }
            // A minimal SMTP dialogue: every command, HELO, MAIL and RCPT included, gets 250 OK,
            // and only DATA and QUIT are acted on.
            w.WriteLine("220 localhost");
            var msg = new StringBuilder();
            string l;
            while ((l = r.ReadLine()) != null)
            {
                var cmd = l.ToUpperInvariant();
                if (cmd.StartsWith("QUIT")) { w.WriteLine("221 bye"); return; }
                if (cmd.StartsWith("DATA"))
                {
                    w.WriteLine("354 go");
                    while ((l = r.ReadLine()) != null && l != ".") msg.Append(l.StartsWith("..") ? l.Substring(1) : l).Append("\r\n");
                    Received.Enqueue(Decode(msg.ToString()));
                    // One connection may carry several messages, and each is queued on its own.
                    msg.Clear();
                }
                // After DATA, this reply acknowledges the message itself.
                w.WriteLine("250 OK");
            }
        }
    }

    // Headers as they are, then each part's body decoded (base64 or quoted-printable, UTF-8).
    static string Decode(string raw)
    {
        // The raw text is kept and each decoded part is appended after it, so a search matches
        // both headers and decoded text. The whole result is then HTML-decoded, so entities in
        // HTML mail match plain text.
        var sb = new StringBuilder(raw);
        // A part is the encoding header line, any further header lines, a blank line, and then its
        // nonblank lines up to the next blank line.
        foreach (Match m in Regex.Matches(raw, "Content-Transfer-Encoding: (base64|quoted-printable)\\r\\n(?:.+\\r\\n)*\\r\\n((?:.+\\r\\n)+)", RegexOptions.IgnoreCase))
        {
            var body = m.Groups[2].Value;
            byte[] bytes = m.Groups[1].Value.ToLower() == "base64"
                ? Convert.FromBase64String(body.Replace("\r\n", ""))
                : QuotedPrintable(body.Replace("=\r\n", ""));
            sb.AppendLine(Encoding.UTF8.GetString(bytes));
        }
        return HttpUtility.HtmlDecode(sb.ToString());
    }

    static byte[] QuotedPrintable(string s)
    {
        var bytes = new List<byte>();
        for (int i = 0; i < s.Length; i++)
        {
            // Each =XX becomes the byte of its two hex digits, so =E4 gives 0xE4. Any other
            // character, or an = within the last two characters, is kept as its low byte.
            if (s[i] == '=' && i + 2 < s.Length) { bytes.Add(Convert.ToByte(s.Substring(i + 1, 2), 16)); i += 2; }
            else bytes.Add((byte)s[i]);
        }
        return bytes.ToArray();
    }

    /// <summary>
    /// Closes the listening socket, which ends the accept loop; connections already being served
    /// run on.
    /// </summary>
    public void Dispose() { tcp.Stop(); }
}
