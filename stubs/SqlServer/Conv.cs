// Part of the SQL Server stand-in: SQL Server's types, implicit conversions and built-in functions on SQLite values.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;

enum K { Int, BigInt, Bit, Date, Dec, Float, Str }

static class Conv
{
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    static readonly Regex Ymd = new Regex(@"^\s*(\d{4})[-/.](\d{1,2})[-/.](\d{1,2})(?:[ T]+(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:[.:](\d{1,7}))?)?\s*([AaPp][Mm])?)?\s*$");
    static readonly Regex Mdy = new Regex(@"^\s*(\d{1,2})/(\d{1,2})/(\d{4})(?:\s+(\d{1,2}):(\d{1,2})(?::(\d{1,2})(?:\.(\d{1,7}))?)?\s*([AaPp][Mm])?)?\s*$");
    public static readonly DateTime Zero = new DateTime(1900, 1, 1);

    public static K Kind(string t, out int scale)
    {
        scale = 0;
        t = (t ?? "").ToLowerInvariant().Trim();
        int p = t.IndexOf('(');
        string n = p < 0 ? t : t.Substring(0, p).Trim();
        switch (n)
        {
            case "int": case "integer": case "smallint": case "tinyint": return K.Int;
            case "bigint": return K.BigInt;
            case "bit": return K.Bit;
            // A date column gets the full date-and-time text from To, so a time part is kept,
            // whereas SQL Server's date type keeps only the day.
            case "datetime": case "smalldatetime": case "date": case "datetime2": return K.Date;
            case "money": case "smallmoney": scale = 4; return K.Dec;
            case "decimal": case "numeric":
                var m = Regex.Match(t, @",\s*(\d+)");
                if (m.Success) scale = int.Parse(m.Groups[1].Value);
                return K.Dec;
            case "float": case "real": return K.Float;
            default: return K.Str;
        }
    }
    public static K Kind(string t) => Kind(t, out _);

    /// <summary>
    /// Text always has three fractional digits, whereas SQL Server's datetime rounds to steps of
    /// .000, .003 and .007 seconds and datetime2 keeps up to seven digits.
    /// </summary>
    public static string DateText(DateTime d) => d.ToString("yyyy-MM-dd HH:mm:ss.fff", Inv);

    static bool FromMatch(Match m, int y, int mo, int d, out DateTime r)
    {
        r = default;
        int I(int g) => m.Groups[g].Success ? int.Parse(m.Groups[g].Value) : 0;
        int h = I(4), frac = 0;
        if (m.Groups[7].Success) frac = (int)(double.Parse("0." + m.Groups[7].Value, Inv) * 1000);
        if (m.Groups[8].Success) { bool pm = char.ToLower(m.Groups[8].Value[0]) == 'p'; if (h == 12) h = 0; if (pm) h += 12; }
        try { r = new DateTime(I(y), I(mo), I(d), h, I(5), I(6), frac); return true; } catch { return false; }
    }

    public static bool TryDate(object v, out DateTime d)
    {
        d = default;
        switch (v)
        {
            case null: return false;
            case DateTime t: d = t; return true;
            case long l: d = Zero.AddDays(l); return true;
            case double f: d = Zero.AddDays(f); return true;
            case string s:
                if (s.Trim() == "") { d = Zero; return true; }
                var m = Ymd.Match(s);
                if (m.Success) return FromMatch(m, 1, 2, 3, out d);
                m = Mdy.Match(s);
                if (m.Success) return FromMatch(m, 3, 1, 2, out d);
                if (Regex.IsMatch(s, @"^\s*\d{8}\s*$")) return DateTime.TryParseExact(s.Trim(), "yyyyMMdd", Inv, DateTimeStyles.None, out d);
                return DateTime.TryParse(s, Inv, DateTimeStyles.None, out d);
        }
        return false;
    }

    public static object NullIfDbNull(object v) => v is DBNull ? null : v;

    public static string Str(object v) => v switch
    {
        null => null,
        string s => s,
        double f => f.ToString("G15", Inv),
        byte[] b => BitConverter.ToString(b),
        _ => Convert.ToString(v, Inv)
    };

    static Exception Fail(int n, string m) => new Exception("Msg " + n + ": " + m);

    // Converts a value to a column or variable type the way SQL Server does it implicitly.
    public static object To(string type, object v)
    {
        v = NullIfDbNull(v);
        if (v == null) return null;
        switch (Kind(type))
        {
            case K.Date:
                if (TryDate(v, out var d)) return DateText(d);
                throw Fail(241, "Conversion failed when converting date and/or time from character string.");
            case K.Int: case K.BigInt: case K.Bit:
                long r;
                if (v is long l) r = l;
                else if (v is double f) r = (long)Math.Truncate(f);
                else
                {
                    string s = Str(v).Trim();
                    if (s == "") r = 0;
                    else if (long.TryParse(s, NumberStyles.AllowLeadingSign, Inv, out var x)) r = x;
                    else if (Kind(type) == K.Bit && bool.TryParse(s, out var bl)) r = bl ? 1 : 0;
                    else throw Fail(245, "Conversion failed when converting the nvarchar value '" + s + "' to data type " + type.ToLowerInvariant() + ".");
                }
                // There is no range check per type: tinyint, smallint and int values of any size
                // come back as a long, whereas SQL Server raises an arithmetic overflow error.
                return Kind(type) == K.Bit ? (r != 0 ? 1L : 0L) : r;
            case K.Dec: case K.Float:
                if (v is string t)
                {
                    if (t.Trim() == "" && Kind(type) == K.Float) return 0.0;
                    if (!double.TryParse(t.Trim(), NumberStyles.Float, Inv, out var g)) throw Fail(8114, "Error converting data type nvarchar to " + type.ToLowerInvariant() + ".");
                    v = g;
                }
                if (Kind(type, out int sc) == K.Dec && v is double dv) return (double)Math.Round((decimal)dv, sc, MidpointRounding.AwayFromZero);
                return v;
            default:
                return Str(v);
        }
    }

    public static object Add(object a, object b)
    {
        a = NullIfDbNull(a); b = NullIfDbNull(b);
        if (a == null || b == null) return null;
        if (a is string sa && b is string sb) return sa + sb;
        a = Num(a); b = Num(b);
        // Two integers add as a long, so int + int past 2147483647 gives the larger number instead
        // of SQL Server's arithmetic overflow error.
        if (a is long x && b is long y) return x + y;
        return Convert.ToDouble(a, Inv) + Convert.ToDouble(b, Inv);
    }

    static object Num(object v)
    {
        if (!(v is string s)) return v;
        if (long.TryParse(s.Trim(), NumberStyles.AllowLeadingSign, Inv, out var l)) return l;
        if (double.TryParse(s.Trim(), NumberStyles.Float, Inv, out var d)) return d;
        throw Fail(245, "Conversion failed when converting the nvarchar value '" + s + "' to data type int.");
    }

    static DateTime? AsDate(object v) => TryDate(NullIfDbNull(v), out var d) ? d : (DateTime?)null;

    static string Unit(string u)
    {
        switch (u.ToLowerInvariant())
        {
            case "yy": case "yyyy": return "year";
            case "qq": case "q": return "quarter";
            case "mm": case "m": return "month";
            case "dy": case "y": return "dayofyear";
            case "dd": case "d": return "day";
            case "wk": case "ww": return "week";
            case "dw": case "w": return "weekday";
            case "hh": return "hour";
            case "mi": case "n": return "minute";
            case "ss": case "s": return "second";
            case "ms": return "millisecond";
            default: return u.ToLowerInvariant();
        }
    }

    static object DateDiff(string u, object a, object b)
    {
        var x = AsDate(a); var y = AsDate(b);
        if (x == null || y == null) return null;
        DateTime p = x.Value, q = y.Value;
        switch (Unit(u))
        {
            case "year": return (long)(q.Year - p.Year);
            case "quarter": return (long)((q.Year - p.Year) * 4 + (q.Month - 1) / 3 - (p.Month - 1) / 3);
            case "month": return (long)((q.Year - p.Year) * 12 + q.Month - p.Month);
            case "day": case "dayofyear": return (long)(q.Date - p.Date).TotalDays;
            case "week": return (long)Math.Floor((q.Date.AddDays(-(int)q.DayOfWeek) - p.Date.AddDays(-(int)p.DayOfWeek)).TotalDays / 7);
            case "hour": return (long)((q.Date - p.Date).TotalHours + q.Hour - p.Hour);
            case "minute": return (Trunc(q, TimeSpan.TicksPerMinute) - Trunc(p, TimeSpan.TicksPerMinute)) / TimeSpan.TicksPerMinute;
            case "second": return (Trunc(q, TimeSpan.TicksPerSecond) - Trunc(p, TimeSpan.TicksPerSecond)) / TimeSpan.TicksPerSecond;
            // Weekday and unknown unit names fall here and count milliseconds, whereas SQL Server
            // counts days for weekday and rejects an unknown unit.
            default: return (long)(q - p).TotalMilliseconds;
        }
    }
    static long Trunc(DateTime d, long t) => d.Ticks / t * t;

    static object DateAdd(string u, object n, object v)
    {
        var x = AsDate(v);
        if (x == null || NullIfDbNull(n) == null) return null;
        int k = Convert.ToInt32(NullIfDbNull(n), Inv);
        DateTime d = x.Value;
        switch (Unit(u))
        {
            case "year": d = d.AddYears(k); break;
            case "quarter": d = d.AddMonths(3 * k); break;
            case "month": d = d.AddMonths(k); break;
            case "week": d = d.AddDays(7 * k); break;
            case "hour": d = d.AddHours(k); break;
            case "minute": d = d.AddMinutes(k); break;
            case "second": d = d.AddSeconds(k); break;
            case "millisecond": d = d.AddMilliseconds(k); break;
            default: d = d.AddDays(k); break;
        }
        return DateText(d);
    }

    static object DatePart(string u, object v)
    {
        var x = AsDate(v);
        if (x == null) return null;
        DateTime d = x.Value;
        switch (Unit(u))
        {
            case "year": return (long)d.Year;
            case "quarter": return (long)((d.Month - 1) / 3 + 1);
            case "month": return (long)d.Month;
            case "dayofyear": return (long)d.DayOfYear;
            case "week": return (long)((d.DayOfYear + (int)new DateTime(d.Year, 1, 1).DayOfWeek - 1) / 7 + 1);
            // Sunday is always 1 here, whereas SQL Server's weekday follows SET DATEFIRST.
            case "weekday": return (long)d.DayOfWeek + 1;
            case "hour": return (long)d.Hour;
            case "minute": return (long)d.Minute;
            case "second": return (long)d.Second;
            case "millisecond": return (long)d.Millisecond;
            default: return (long)d.Day;
        }
    }

    static object ConvertTo(string type, object v, long style)
    {
        v = NullIfDbNull(v);
        if (Kind(type) != K.Str || v == null) return To(type, v);
        string s;
        if (v is string t && Regex.IsMatch(t, @"^\d{4}-\d\d-\d\d \d\d:\d\d:\d\d\.\d{3}$") && TryDate(t, out var d))
        {
            // The fallback zero-pads the day, whereas SQL Server's default style pads it with a
            // space, as in "Jan  1 2000 12:00AM".
            string f = style switch
            {
                20 or 120 => "yyyy-MM-dd HH:mm:ss", 21 or 121 => "yyyy-MM-dd HH:mm:ss.fff", 23 => "yyyy-MM-dd",
                111 => "yyyy/MM/dd", 112 => "yyyyMMdd", 8 or 108 => "HH:mm:ss", 101 => "MM/dd/yyyy",
                102 => "yyyy.MM.dd", 103 => "dd/MM/yyyy", _ => "MMM dd yyyy h:mmtt"
            };
            s = d.ToString(f, Inv);
        }
        else s = Str(v);
        // With no length in the type the text is not cut, whereas SQL Server's CAST and CONVERT
        // give char and varchar a default length of 30; floats also keep 15 significant digits
        // from Str rather than SQL Server's 6.
        var m = Regex.Match(type, @"\((\d+)\)");
        if (m.Success && s.Length > int.Parse(m.Groups[1].Value)) s = s.Substring(0, int.Parse(m.Groups[1].Value));
        return s;
    }

    static object CharIndex(object sub, object s, object start)
    {
        string a = Str(NullIfDbNull(sub)), b = Str(NullIfDbNull(s));
        if (a == null || b == null) return null;
        int st = Math.Max(1, Convert.ToInt32(NullIfDbNull(start) ?? 1L, Inv));
        if (st > b.Length) return 0L;
        return (long)(b.IndexOf(a, st - 1, StringComparison.OrdinalIgnoreCase) + 1);
    }

    public static void Register(SqliteConnection c, Session s)
    {
        c.CreateFunction("tsql_cv", (string t, object v) => To(t, v));
        c.CreateFunction("tsql_add", (object a, object b) => Add(a, b));
        c.CreateFunction("tsql_convert", (string t, object v) => ConvertTo(t, v, 0));
        c.CreateFunction("tsql_convert", (string t, object v, long st) => ConvertTo(t, v, st));
        c.CreateFunction("scope_identity", () => (object)s.Identity);
        c.CreateFunction("datediff", (string u, object a, object b) => DateDiff(u, a, b));
        c.CreateFunction("dateadd", (string u, object n, object v) => DateAdd(u, n, v));
        c.CreateFunction("datepart", (string u, object v) => DatePart(u, v));
        c.CreateFunction("year", (object v) => DatePart("year", v));
        c.CreateFunction("month", (object v) => DatePart("month", v));
        c.CreateFunction("day", (object v) => DatePart("day", v));
        c.CreateFunction("len", (object v) => NullIfDbNull(v) == null ? null : (object)(long)Str(NullIfDbNull(v)).TrimEnd(' ').Length);
        c.CreateFunction("charindex", (object a, object b) => CharIndex(a, b, null));
        c.CreateFunction("charindex", (object a, object b, object st) => CharIndex(a, b, st));
    }
}
