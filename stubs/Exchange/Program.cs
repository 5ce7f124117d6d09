// Stands in for Microsoft Exchange's web service (EWS) in this project's tests and manual tries (no Exchange
// server here). Listens on 127.0.0.1 (--port P --user NAME:PASSWORD --outbox DIR) for the SOAP CreateItem requests
// that Helper.SendmailViaEWS posts. It asks for HTTP Basic credentials (Mono's HttpWebRequest then sends NAME, or
// DOMAIN\NAME when the credential has a domain; any domain is taken), delivers each message as one text file in
// DIR (To, From, Subject, a blank line, the body) and answers a CreateItemResponse: ResponseClass="Success", or
// "Error" with a MessageText for a request it cannot read or a message with no recipient.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using System.Xml;

class Program
{
    const string MessagesNs = "http://schemas.microsoft.com/exchange/services/2006/messages";
    const string TypesNs = "http://schemas.microsoft.com/exchange/services/2006/types";
    static string user = "", password = "", outbox = "outbox";
    static int count;

    static void Main(string[] args)
    {
        int port = 8025;
        for (int i = 0; i + 1 < args.Length; i += 2)
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--user":
                    int colon = args[i + 1].IndexOf(':');
                    user = args[i + 1].Substring(0, colon); password = args[i + 1].Substring(colon + 1); break;
                case "--outbox": outbox = args[i + 1]; break;
            }
        Directory.CreateDirectory(outbox);
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        Console.WriteLine("Exchange web service stand-in listening on 127.0.0.1:" + port);
        while (true)
        {
            var ctx = listener.GetContext();
            try { Serve(ctx); }
            catch (Exception e) { Console.WriteLine(e.Message); }
            ctx.Response.Close();
        }
    }

    static void Serve(HttpListenerContext ctx)
    {
        string auth = ctx.Request.Headers["Authorization"] ?? "", given = "";
        if (auth.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase))
            try { given = Encoding.UTF8.GetString(Convert.FromBase64String(auth.Substring(6).Trim())); } catch (FormatException) { }
        int colon = given.IndexOf(':');
        string name = colon < 0 ? "" : given.Substring(0, colon);
        if (colon < 0 || !string.Equals(name.Substring(name.LastIndexOf('\\') + 1), user, StringComparison.OrdinalIgnoreCase)
            || given.Substring(colon + 1) != password)
        {
            ctx.Response.StatusCode = 401;
            ctx.Response.AddHeader("WWW-Authenticate", "Basic realm=\"Exchange\"");
            return;
        }
        var results = new StringBuilder();
        try
        {
            var doc = new XmlDocument();
            doc.Load(ctx.Request.InputStream);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("m", MessagesNs);
            ns.AddNamespace("t", TypesNs);
            // Only CreateItem is handled in this stub: any other EWS operation gets an
            // ErrorInvalidRequest result inside a CreateItemResponse, unlike Exchange, which
            // answers each operation with its own response type.
            var messages = doc.SelectNodes("//m:CreateItem/m:Items/t:Message", ns);
            if (messages.Count == 0) results.Append(Result("ErrorInvalidRequest", "The request holds no CreateItem message."));
            foreach (XmlElement m in messages) results.Append(Deliver(m, ns));
        }
        catch (XmlException e)
        {
            results.Append(Result("ErrorSchemaValidation", "The request could not be read: " + e.Message));
        }
        var reply = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?>"
            + "<s:Envelope xmlns:s=\"http://schemas.xmlsoap.org/soap/envelope/\"><s:Body>"
            + "<m:CreateItemResponse xmlns:m=\"" + MessagesNs + "\" xmlns:t=\"" + TypesNs + "\"><m:ResponseMessages>" + results
            + "</m:ResponseMessages></m:CreateItemResponse></s:Body></s:Envelope>");
        ctx.Response.ContentType = "text/xml; charset=utf-8";
        ctx.Response.OutputStream.Write(reply, 0, reply.Length);
    }

    /// <summary>
    /// Every Message is written to the outbox whatever its MessageDisposition, and only
    /// ToRecipients are read, so Cc and Bcc addresses are not delivered; Exchange sends a message
    /// only for SendOnly or SendAndSaveCopy and delivers it to all three recipient lists.
    /// </summary>
    static string Deliver(XmlElement m, XmlNamespaceManager ns)
    {
        var to = m.SelectNodes("t:ToRecipients/t:Mailbox/t:EmailAddress", ns).Cast<XmlNode>()
            .Select(n => n.InnerText.Trim()).Where(a => a != "").ToList();
        if (to.Count == 0) return Result("ErrorInvalidRecipients", "At least one recipient is required.");
        string from = m.SelectSingleNode("t:From/t:Mailbox/t:EmailAddress", ns)?.InnerText ?? "";
        string file = Path.Combine(outbox, DateTime.Now.ToString("yyyyMMdd-HHmmss-fff") + "-" + ++count + ".txt");
        File.WriteAllText(file, "To: " + string.Join("; ", to) + "\n" + (from == "" ? "" : "From: " + from + "\n")
            + "Subject: " + m.SelectSingleNode("t:Subject", ns)?.InnerText + "\n\n" + m.SelectSingleNode("t:Body", ns)?.InnerText + "\n");
        Console.WriteLine("delivered " + file);
        return Result("NoError", null);
    }

    static string Result(string code, string text)
    {
        return "<m:CreateItemResponseMessage ResponseClass=\"" + (text == null ? "Success" : "Error") + "\">"
            + (text == null ? "" : "<m:MessageText>" + SecurityElement.Escape(text) + "</m:MessageText>")
            + "<m:ResponseCode>" + code + "</m:ResponseCode><m:Items /></m:CreateItemResponseMessage>";
    }
}
