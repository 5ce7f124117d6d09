// Stands in for Microsoft SQL Server in this project's tests and start command (SQL Server can't run here).
// Listens on 127.0.0.1 (--port P --password W --data DIR), login sa/W, and speaks the part of TDS 7.4 that
// Mono's System.Data.SqlClient uses: PRELOGIN without encryption, LOGIN7, SQL batches, RPC sp_executesql,
// attention and reset-connection. It runs the T-SQL forms this project sends on SQLite, one file per database
// (DIR/<name>.db): SELECT/INSERT/UPDATE/DELETE, several result sets, IF [NOT] EXISTS/BEGIN/END/ELSE,
// DECLARE/SET/SELECT @v=, CREATE TABLE, TRUNCATE, USE, db.dbo.table, sysobjects, CREATE/ALTER/DROP/BACKUP
// DATABASE, getdate/DATEDIFF/DATEADD/SCOPE_IDENTITY and friends, with SQL Server's result types and
// implicit conversions (see Engine.cs and Conv.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Threading;

/// <summary>
/// Accepts each TCP connection on its own background thread and hands it to Conn, which answers one
/// TDS message at a time; unlike SQL Server, requests from all connections run under the single
/// Session.Gate lock, so sessions never execute in parallel.
/// </summary>
class Program
{
    static string password = "";

    static void Main(string[] args)
    {
        int port = 14330;
        string dir = "data";
        for (int i = 0; i + 1 < args.Length; i += 2)
            switch (args[i])
            {
                case "--port": port = int.Parse(args[i + 1]); break;
                case "--password": password = args[i + 1]; break;
                case "--data": dir = args[i + 1]; break;
            }
        Directory.CreateDirectory(dir);
        Session.Dir = Path.GetFullPath(dir);
        if (!Session.Exists("master")) File.WriteAllBytes(Session.PathOf("master"), new byte[0]);
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine("SQL Server stand-in listening on 127.0.0.1:" + port);
        while (true)
        {
            var c = listener.AcceptTcpClient();
            new Thread(() => new Conn(c, password).Serve()) { IsBackground = true }.Start();
        }
    }
}

class Conn : IOut
{
    static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
    readonly TcpClient tcp;
    readonly NetworkStream ns;
    readonly string password;
    int packetSize = 4096;
    readonly MemoryStream buf = new MemoryStream();
    readonly BinaryWriter w;
    readonly Session session = new Session();

    public Conn(TcpClient c, string pw)
    {
        tcp = c; ns = c.GetStream(); password = pw;
        w = new BinaryWriter(buf, Encoding.Unicode);
        session.Out = this;
    }

    public void Serve()
    {
        lock (Session.All) Session.All.Add(session);
        try
        {
            var msg = Read(out byte type, out _);
            if (type == 0x12) { Prelogin(); msg = Read(out type, out _); }
            if (type != 0x10 || !Login(msg)) return;
            while (true)
            {
                msg = Read(out type, out byte status);
                lock (Session.Gate)
                    try
                    {
                        session.Begin((status & 0x18) != 0);
                        switch (type)
                        {
                            case 0x01: Batch(Encoding.Unicode.GetString(msg, AllHeadersLength(msg), msg.Length - AllHeadersLength(msg)), new Dictionary<string, (object, string)>(), false); break;
                            case 0x03: Rpc(msg); break;
                            case 0x06: Done(0xFD, 0x20, 0, 0); break;
                            default: Done(0xFD, 0, 0, 0); break;
                        }
                    }
                    catch (SqlError e) { Error(e.Number, e.Class, e.Message); Done(0xFD, 0x02, 0, 0); }
                Flush();
            }
        }
        catch (Exception) { }
        finally
        {
            lock (Session.All) Session.All.Remove(session);
            lock (Session.Gate) session.Close();
            tcp.Close();
        }
    }

    static int AllHeadersLength(byte[] m) => m.Length >= 4 ? BitConverter.ToInt32(m, 0) : 0;

    byte[] Read(out byte type, out byte status)
    {
        var data = new MemoryStream();
        var h = new byte[8];
        type = 0; status = 0;
        bool first = true;
        while (true)
        {
            ReadFull(h, 8);
            if (first) { type = h[0]; status = h[1]; first = false; }
            int len = (h[2] << 8) | h[3];
            var body = new byte[len - 8];
            ReadFull(body, body.Length);
            data.Write(body, 0, body.Length);
            if ((h[1] & 1) != 0) return data.ToArray();
        }
    }

    void ReadFull(byte[] b, int n)
    {
        for (int o = 0; o < n;)
        {
            int r = ns.Read(b, o, n - o);
            if (r <= 0) throw new EndOfStreamException();
            o += r;
        }
    }

    void Flush()
    {
        var data = buf.ToArray();
        buf.SetLength(0);
        int max = packetSize - 8, id = 1;
        for (int o = 0; o == 0 || o < data.Length; o += max)
        {
            int n = Math.Min(max, data.Length - o);
            var p = new byte[n + 8];
            p[0] = 0x04; p[1] = (byte)(o + n >= data.Length ? 1 : 0);
            p[2] = (byte)((n + 8) >> 8); p[3] = (byte)(n + 8); p[6] = (byte)id++;
            Array.Copy(data, o, p, 8, n);
            ns.Write(p, 0, p.Length);
            if (n == 0) break;
        }
    }

    void Prelogin()
    {
        w.Write(new byte[] { 0, 0, 26, 0, 6, 1, 0, 32, 0, 1, 2, 0, 33, 0, 1, 3, 0, 34, 0, 0, 4, 0, 34, 0, 1, 0xFF,
            16, 0, 0x03, 0xE8, 0, 0, 2, 0, 0 });
        Flush();
    }

    bool Login(byte[] m)
    {
        string Str(int at) => Encoding.Unicode.GetString(m, BitConverter.ToUInt16(m, at), BitConverter.ToUInt16(m, at + 2) * 2);
        int size = BitConverter.ToInt32(m, 8);
        string user = Str(40), db = Str(68);
        var pw = new byte[BitConverter.ToUInt16(m, 46) * 2];
        for (int i = 0; i < pw.Length; i++)
        {
            int b = m[BitConverter.ToUInt16(m, 44) + i] ^ 0xA5;
            pw[i] = (byte)(((b & 0x0F) << 4) | (b >> 4));
        }
        if (db == "") db = "master";
        // Only the login sa is accepted, checked against the one --password value, whereas SQL
        // Server checks any login defined on the server.
        if (!user.Equals("sa", StringComparison.OrdinalIgnoreCase) || Encoding.Unicode.GetString(pw) != password)
            return LoginFailed(user, null);
        if (!Session.Exists(db)) return LoginFailed(user, db);
        session.Open(db);
        session.LoginDb = session.Db;
        if (size >= 512 && size <= 32767) packetSize = size;
        EnvDb(session.Db, "master");
        Env(7, w2 => { w2.Write((byte)5); w2.Write(Collation); w2.Write((byte)0); });
        Env(2, w2 => { BVarchar(w2, "us_english"); BVarchar(w2, ""); });
        var loginAck = new MemoryStream();
        var loginAckWriter = new BinaryWriter(loginAck, Encoding.Unicode);
        loginAckWriter.Write((byte)1); loginAckWriter.Write(new byte[] { 0x74, 0, 0, 4 });
        BVarchar(loginAckWriter, "Microsoft SQL Server"); loginAckWriter.Write(new byte[] { 16, 0, 0x03, 0xE8 });
        w.Write((byte)0xAD); w.Write((ushort)loginAck.Length); w.Write(loginAck.ToArray());
        Env(4, w2 => { BVarchar(w2, packetSize.ToString()); BVarchar(w2, packetSize.ToString()); });
        Done(0xFD, 0, 0, 0);
        Flush();
        return true;
    }

    bool LoginFailed(string user, string db)
    {
        if (db != null) Error(4060, 11, "Cannot open database \"" + db + "\" requested by the login. The login failed.");
        Error(18456, 14, "Login failed for user '" + user + "'.");
        Done(0xFD, 0x02, 0, 0);
        Flush();
        return false;
    }

    void Batch(string sql, Dictionary<string, (object, string)> pars, bool proc)
    {
        bool failed = false;
        try { session.Run(sql, pars, proc); }
        catch (SqlError e) { Error(e.Number, e.Class, e.Message); failed = true; }
        catch (Exception e) { Error(50000, 16, e.Message); failed = true; }
        if (proc) { w.Write((byte)0x79); w.Write(failed ? -6 : 0); }
        Done(proc ? (byte)0xFE : (byte)0xFD, failed ? 0x02 : 0, 0, 0);
    }

    void Rpc(byte[] m)
    {
        var r = new BinaryReader(new MemoryStream(m, AllHeadersLength(m), m.Length - AllHeadersLength(m)), Encoding.Unicode);
        int nameLen = r.ReadUInt16();
        string name = nameLen == 0xFFFF ? (r.ReadUInt16() == 10 ? "sp_executesql" : "?") : Encoding.Unicode.GetString(r.ReadBytes(nameLen * 2));
        r.ReadUInt16();
        var ps = new List<(string, object, string)>();
        while (r.BaseStream.Position < r.BaseStream.Length)
        {
            string pn = Encoding.Unicode.GetString(r.ReadBytes(r.ReadByte() * 2));
            r.ReadByte();
            ps.Add((pn, Value(r, out var ty), ty));
        }
        // Only sp_executesql runs here: any other procedure name, or sp_executesql with no
        // arguments, gets error 2812, whereas SQL Server executes any procedure that exists.
        if (!name.EndsWith("sp_executesql", StringComparison.OrdinalIgnoreCase) || ps.Count == 0)
        {
            Error(2812, 16, "Could not find stored procedure '" + name + "'.");
            w.Write((byte)0x79); w.Write(-6);
            Done(0xFE, 0x02, 0, 0);
            return;
        }
        var pars = new Dictionary<string, (object, string)>(StringComparer.OrdinalIgnoreCase);
        foreach (var (pn, v, ty) in ps.Skip(2)) pars[pn.StartsWith("@") ? pn : "@" + pn] = (v, ty);
        Batch((string)ps[0].Item2, pars, true);
    }

    // Reads one RPC parameter (TYPE_INFO and value) into a SQLite-bindable value.
    static object Value(BinaryReader r, out string type)
    {
        byte t = r.ReadByte();
        int len;
        type = t == 0x6F || (t >= 0x28 && t <= 0x2B) ? "datetime" : t == 0x68 || t == 0x32 ? "bit" : t == 0x6D ? "float" : t == 0x6E ? "money"
            : t == 0x26 || t == 0x30 || t == 0x34 || t == 0x38 ? "int" : t == 0x7F ? "bigint" : "nvarchar";
        switch (t)
        {
            case 0x30: return (long)r.ReadByte();
            case 0x32: return (long)r.ReadByte();
            case 0x34: return (long)r.ReadInt16();
            case 0x38: return (long)r.ReadInt32();
            case 0x7F: return r.ReadInt64();
            case 0x26: case 0x68: case 0x6D: case 0x6E: case 0x6F: case 0x24:
                if (r.ReadByte() == 8 && t == 0x26) type = "bigint";
                len = r.ReadByte();
                if (len == 0) return null;
                var b = r.ReadBytes(len);
                switch (t)
                {
                    case 0x26: case 0x68: return len == 1 ? b[0] : len == 2 ? BitConverter.ToInt16(b, 0) : len == 4 ? BitConverter.ToInt32(b, 0) : BitConverter.ToInt64(b, 0);
                    case 0x6D: return len == 4 ? BitConverter.ToSingle(b, 0) : BitConverter.ToDouble(b, 0);
                    // Money parameters become a double here, and decimal ones do too further down,
                    // so values beyond double precision lose digits; SQL Server keeps both exact.
                    case 0x6E: return (len == 4 ? BitConverter.ToInt32(b, 0) : ((long)BitConverter.ToInt32(b, 0) << 32) | BitConverter.ToUInt32(b, 4)) / 10000.0;
                    case 0x24: return new Guid(b).ToString();
                    default:
                        var d = len == 4 ? Conv.Zero.AddDays(BitConverter.ToUInt16(b, 0)).AddMinutes(BitConverter.ToUInt16(b, 2))
                            : Conv.Zero.AddDays(BitConverter.ToInt32(b, 0)).AddMilliseconds(Math.Round(BitConverter.ToUInt32(b, 4) / 0.3));
                        return Conv.DateText(d);
                }
            case 0x6A: case 0x6C:
                {
                    r.ReadByte(); int prec = r.ReadByte(), scale = r.ReadByte();
                    type = "decimal(" + prec + "," + scale + ")";
                    len = r.ReadByte();
                    if (len == 0) return null;
                    int sign = r.ReadByte();
                    var mag = new BigInteger(r.ReadBytes(len - 1).Concat(new byte[] { 0 }).ToArray());
                    return (double)mag / Math.Pow(10, scale) * (sign == 0 ? -1 : 1);
                }
            case 0x28: case 0x29: case 0x2A: case 0x2B:
                {
                    int scale = t == 0x28 ? 0 : r.ReadByte();
                    len = r.ReadByte();
                    if (len == 0) return null;
                    var dateTimeBytes = r.ReadBytes(len);
                    int timeLength = t == 0x28 ? 0 : t == 0x2B ? len - 5 : t == 0x29 ? len : len - 3;
                    long units = 0;
                    for (int i = timeLength - 1; i >= 0; i--) units = (units << 8) | dateTimeBytes[i];
                    var d = new DateTime(1, 1, 1).AddTicks(units * (long)Math.Pow(10, 7 - scale));
                    if (t != 0x29) d = d.AddDays(dateTimeBytes[timeLength] | (dateTimeBytes[timeLength + 1] << 8) | (dateTimeBytes[timeLength + 2] << 16));
                    return Conv.DateText(d);
                }
            case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                {
                    int max = r.ReadUInt16();
                    bool text = t != 0xA5 && t != 0xAD, uni = t == 0xE7 || t == 0xEF;
                    if (text) r.ReadBytes(5);
                    byte[] data;
                    if (max == 0xFFFF)
                    {
                        ulong total = r.ReadUInt64();
                        if (total == ulong.MaxValue) return null;
                        var ms = new MemoryStream();
                        for (int n; (n = r.ReadInt32()) != 0;) ms.Write(r.ReadBytes(n), 0, n);
                        data = ms.ToArray();
                    }
                    else
                    {
                        len = r.ReadUInt16();
                        if (len == 0xFFFF) return null;
                        data = r.ReadBytes(len);
                    }
                    return !text ? data : uni ? Encoding.Unicode.GetString(data) : (object)Encoding.Latin1.GetString(data);
                }
            case 0x63: case 0x23: case 0x22:
                {
                    r.ReadInt32();
                    if (t != 0x22) r.ReadBytes(5);
                    len = r.ReadInt32();
                    if (len == -1) return null;
                    var data = r.ReadBytes(len);
                    return t == 0x63 ? Encoding.Unicode.GetString(data) : t == 0x23 ? Encoding.Latin1.GetString(data) : (object)data;
                }
        }
        throw new SqlError(8016, "The stand-in does not read parameters of TDS type 0x" + t.ToString("X2") + ".");
    }

    static void BVarchar(BinaryWriter b, string s) { b.Write((byte)s.Length); b.Write(Encoding.Unicode.GetBytes(s)); }

    void Env(byte type, Action<BinaryWriter> body)
    {
        var ms = new MemoryStream();
        var b = new BinaryWriter(ms, Encoding.Unicode);
        b.Write(type); body(b);
        w.Write((byte)0xE3); w.Write((ushort)ms.Length); w.Write(ms.ToArray());
    }

    public void EnvDb(string db, string old) => Env(1, b => { BVarchar(b, db); BVarchar(b, old); });

    void Error(int number, int cls, string msg)
    {
        var ms = new MemoryStream();
        var b = new BinaryWriter(ms, Encoding.Unicode);
        b.Write(number); b.Write((byte)1); b.Write((byte)cls);
        b.Write((ushort)msg.Length); b.Write(Encoding.Unicode.GetBytes(msg));
        BVarchar(b, "127.0.0.1"); BVarchar(b, ""); b.Write(1);
        w.Write((byte)0xAA); w.Write((ushort)ms.Length); w.Write(ms.ToArray());
    }

    public void Done(byte token, int status, int cmd, long count)
    {
        w.Write(token); w.Write((ushort)status); w.Write((ushort)cmd); w.Write(count);
    }

    public void Rows(Result r)
    {
        var kinds = r.Cols.Select(c => (Kind: Conv.Kind(c.Type, out int sc), Scale: sc)).ToList();
        w.Write((byte)0x81); w.Write((ushort)r.Cols.Count);
        for (int i = 0; i < r.Cols.Count; i++)
        {
            w.Write(0); w.Write((ushort)1);
            switch (kinds[i].Kind)
            {
                case K.Int: w.Write(new byte[] { 0x26, 4 }); break;
                case K.BigInt: w.Write(new byte[] { 0x26, 8 }); break;
                case K.Bit: w.Write(new byte[] { 0x68, 1 }); break;
                case K.Date: w.Write(new byte[] { 0x6F, 8 }); break;
                case K.Float: w.Write(new byte[] { 0x6D, 8 }); break;
                // Every decimal column is described with precision 38, whatever precision it was
                // declared with; SQL Server reports the declared precision.
                case K.Dec: w.Write(new byte[] { 0x6A, 17, 38, (byte)kinds[i].Scale }); break;
                // Columns of any other kind are described as nvarchar(max), so columns SQL Server
                // would describe as varchar or char reach the client as Unicode text.
                default: w.Write((byte)0xE7); w.Write((ushort)0xFFFF); w.Write(Collation); break;
            }
            BVarchar(w, r.Cols[i].Name.Length > 128 ? r.Cols[i].Name.Substring(0, 128) : r.Cols[i].Name);
        }
        foreach (var row in r.Rows)
        {
            w.Write((byte)0xD1);
            for (int i = 0; i < row.Length; i++) Cell(kinds[i].Kind, kinds[i].Scale, row[i]);
        }
    }

    void Cell(K k, int scale, object v)
    {
        try
        {
            switch (k)
            {
                case K.Str:
                    if (v == null) { w.Write(ulong.MaxValue); return; }
                    var b = Encoding.Unicode.GetBytes(Conv.Str(v));
                    w.Write((ulong)b.Length);
                    if (b.Length > 0) { w.Write(b.Length); w.Write(b); }
                    w.Write(0);
                    return;
                case K.Date:
                    if (!Conv.TryDate(v, out var d)) break;
                    w.Write((byte)8); w.Write((d.Date - Conv.Zero).Days); w.Write((uint)Math.Round(d.TimeOfDay.TotalMilliseconds * 0.3));
                    return;
            }
            if (v == null) { w.Write((byte)0); return; }
            object n = Conv.To(k == K.Dec || k == K.Float ? "float" : "bigint", v);
            switch (k)
            {
                case K.Int: w.Write((byte)4); w.Write((int)(long)n); return;
                case K.BigInt: w.Write((byte)8); w.Write((long)n); return;
                case K.Bit: w.Write((byte)1); w.Write((byte)((long)n != 0 ? 1 : 0)); return;
                case K.Float: w.Write((byte)8); w.Write(Convert.ToDouble(n)); return;
                case K.Dec:
                    var m = new BigInteger(Math.Round(Convert.ToDecimal(n) * (decimal)Math.Pow(10, scale), MidpointRounding.AwayFromZero));
                    var mb = BigInteger.Abs(m).ToByteArray();
                    w.Write((byte)17); w.Write((byte)(m.Sign < 0 ? 0 : 1));
                    w.Write(mb.Concat(new byte[16]).Take(16).ToArray());
                    return;
            }
        }
        catch (Exception) { }
        w.Write((byte)0);
    }
}
