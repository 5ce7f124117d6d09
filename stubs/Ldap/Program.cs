// Stands in for an Active Directory domain controller's LDAP: the simple bind and base search of the
// login page's directory way in (ADHelper.LoginByAccount, with isusead 1). Listens on 127.0.0.1
// (--port P) and knows the accounts given as --user NAME:PASSWORD (repeatable; NAME as the site binds
// with it, i.e. prefixed with ad_domain\ when that is set). It speaks the LDAPv3 that Mono's
// System.DirectoryServices sends there: BindRequest (simple; success for a known name with its
// password, invalidCredentials otherwise), SearchRequest (answered with one entry, the base DN, without
// attributes, then done) and UnbindRequest. BER is read and written by hand.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

class Program
{
    static readonly Dictionary<string, string> users = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

    static void Main(string[] args)
    {
        int port = 3890;
        for (int i = 0; i + 1 < args.Length; i += 2)
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--user":
                    int colon = args[i + 1].IndexOf(':');
                    users[args[i + 1].Substring(0, colon)] = args[i + 1].Substring(colon + 1);
                    break;
            }
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("LDAP stand-in listening on 127.0.0.1:" + port);
        while (true)
        {
            var c = listener.AcceptTcpClient();
            new Thread(() => Serve(c)) { IsBackground = true }.Start();
        }
    }

    // LDAPMessage: SEQUENCE { messageID INTEGER, protocolOp [APPLICATION n] }
    static void Serve(TcpClient c)
    {
        using (c)
        {
            var s = c.GetStream();
            try
            {
                while (true)
                {
                    if (s.ReadByte() != 0x30) return;
                    var msg = new byte[Ber.Length(() => s.ReadByte())];
                    s.ReadExactly(msg);
                    var m = new Ber(msg);
                    int id = m.Int();
                    var (op, body) = m.Next();
                    var r = new Ber(body);
                    switch (op)
                    {
                        case 0x60: // BindRequest: version, name, [0] simple password
                            r.Int();
                            var name = r.Str();
                            var pw = Encoding.UTF8.GetString(r.Next().Item2);
                            bool ok = users.TryGetValue(name, out var known) && known == pw;
                            Console.WriteLine("bind " + name + (ok ? ": success" : ": invalidCredentials"));
                            Send(s, id, Result(0x61, ok ? 0 : 49));
                            break;
                        case 0x63: // SearchRequest: baseObject, then scope, filter... which this answer needs not
                            var dn = r.Str();
                            Console.WriteLine("search " + dn);
                            Send(s, id, Ber.Tlv(0x64, Ber.Tlv(0x04, Encoding.UTF8.GetBytes(dn)), Ber.Tlv(0x30)));
                            Send(s, id, Result(0x65, 0));
                            break;
                        default: // UnbindRequest (0x42), or anything else: close
                            return;
                    }
                }
            }
            catch (IOException) { }
        }
    }

    // LDAPResult: resultCode ENUMERATED, matchedDN "", diagnosticMessage ""
    static byte[] Result(byte tag, int code)
    {
        return Ber.Tlv(tag, Ber.Tlv(0x0A, new[] { (byte)code }), Ber.Tlv(0x04), Ber.Tlv(0x04));
    }

    static void Send(Stream s, int id, byte[] op)
    {
        var idBytes = BitConverter.GetBytes(id).Reverse().SkipWhile(x => x == 0).ToList();
        if (idBytes.Count == 0 || idBytes[0] >= 0x80) idBytes.Insert(0, 0);
        s.Write(Ber.Tlv(0x30, Ber.Tlv(0x02, idBytes.ToArray()), op));
    }
}

// BER: reads the elements of a constructed value one after another; writes tag-length-value
class Ber
{
    readonly byte[] data;
    int pos;

    public Ber(byte[] data) { this.data = data; }

    public (byte, byte[]) Next()
    {
        byte tag = data[pos++];
        int len = Length(() => data[pos++]);
        var v = data[pos..(pos + len)];
        pos += len;
        return (tag, v);
    }

    public int Int() { return Next().Item2.Aggregate(0, (a, x) => a << 8 | x); }

    public string Str() { return Encoding.UTF8.GetString(Next().Item2); }

    public static int Length(Func<int> next)
    {
        int len = next();
        if (len < 0) throw new EndOfStreamException();
        if (len < 0x80) return len;
        int n = len & 0x7F;
        len = 0;
        for (int i = 0; i < n; i++) len = len << 8 | next();
        return len;
    }

    public static byte[] Tlv(byte tag, params byte[][] parts)
    {
        var v = parts.SelectMany(x => x).ToArray();
        var len = v.Length < 0x80 ? new[] { (byte)v.Length } : new byte[] { 0x82, (byte)(v.Length >> 8), (byte)v.Length };
        return new[] { tag }.Concat(len).Concat(v).ToArray();
    }
}
