// Part of the SQL Server stand-in: runs T-SQL batches on SQLite (one file per database), statement by statement.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Data.Sqlite;
using Microsoft.SqlServer.TransactSql.ScriptDom;
using SQLitePCL;

class SqlError : Exception
{
    public int Number, Class;
    public SqlError(int number, string message, int severity = 16) : base(message) { Number = number; Class = severity; }
}

class Col { public string Name, Type; }
class Result { public List<Col> Cols = new List<Col>(); public List<object[]> Rows = new List<object[]>(); }

interface IOut
{
    void Rows(Result r);
    void Done(byte token, int status, int cmd, long count);
    void EnvDb(string db, string old);
}

class Tab
{
    public NamedTableReference Node; public string Name, Alias;
    public List<(string Name, string Type, bool Identity)> Cols;
    public string Type(string c) => Cols.FirstOrDefault(x => x.Name.Equals(c, StringComparison.OrdinalIgnoreCase)).Type;
    public bool HasIdentity => Cols.Any(c => c.Identity);
}

class Session
{
    public static string Dir;
    public static readonly object Gate = new object();
    public static readonly List<Session> All = new List<Session>();
    const StringComparison IC = StringComparison.OrdinalIgnoreCase;

    public string Db, LoginDb;
    public long? Identity;
    public HashSet<string> IdentityInsert = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
    public IOut Out;
    bool stale;
    SqliteConnection conn;
    HashSet<string> attached;
    Dictionary<string, object> vars;
    Dictionary<string, string> varTypes;
    bool inProc;

    public static string PathOf(string db) => Path.Combine(Dir, db.ToLowerInvariant() + ".db");
    public static bool Exists(string db) => File.Exists(PathOf(db));
    static string Q(string n) => "\"" + n.Replace("\"", "\"\"") + "\"";

    public void Open(string db)
    {
        if (!Exists(db)) throw new SqlError(911, "Database '" + db + "' does not exist. Make sure that the name is entered correctly.");
        conn?.Dispose();
        conn = new SqliteConnection("Data Source=" + PathOf(db) + ";Pooling=False");
        conn.Open();
        Conv.Register(conn, this);
        attached = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        Db = db;
    }

    public void Close() => conn?.Dispose();

    // Called before each request: pooled reuse (reset flag) goes back to the login database; a session whose
    // database was dropped or taken over meanwhile reopens it, as SqlClient's reconnect would.
    public void Begin(bool reset)
    {
        if (reset) { Identity = null; IdentityInsert.Clear(); }
        if (stale || (reset && !Db.Equals(LoginDb, IC))) { Open(reset ? LoginDb : Db); stale = false; }
    }

    // Runs one batch; parameters come from RPC sp_executesql.
    public void Run(string sql, Dictionary<string, (object Value, string Type)> pars, bool proc)
    {
        vars = pars.ToDictionary(p => p.Key, p => p.Value.Value, StringComparer.OrdinalIgnoreCase);
        varTypes = pars.ToDictionary(p => p.Key, p => p.Value.Type, StringComparer.OrdinalIgnoreCase);
        inProc = proc;
        var script = (TSqlScript)new TSql160Parser(true).Parse(new StringReader(sql), out IList<ParseError> errors);
        if (errors.Count > 0) throw new SqlError(102, errors[0].Message.Replace("\r", "").Replace("\n", " "));
        foreach (var b in script.Batches)
            foreach (var s in b.Statements) Exec(s);
    }

    void Done(int cmd, long count, bool hasCount) =>
        Out.Done(inProc ? (byte)0xFF : (byte)0xFD, 0x01 | (hasCount ? 0x10 : 0), cmd, count);

    void Exec(TSqlStatement s)
    {
        switch (s)
        {
            case BeginEndBlockStatement b:
                foreach (var x in b.StatementList.Statements) Exec(x);
                break;
            case IfStatement i:
                if (Convert.ToInt64(Scalar("SELECT CASE WHEN " + new Tr(this, i.Predicate).Sql + " THEN 1 ELSE 0 END")) == 1) Exec(i.ThenStatement);
                else if (i.ElseStatement != null) Exec(i.ElseStatement);
                break;
            case DeclareVariableStatement d:
                foreach (var e in d.Declarations)
                {
                    string type = TypeText(e.DataType);
                    varTypes[e.VariableName.Value] = type;
                    vars[e.VariableName.Value] = e.Value == null ? null : Eval(e.Value, type);
                }
                break;
            case SetVariableStatement sv:
                if (!varTypes.TryGetValue(sv.Variable.Name, out var vt)) throw new SqlError(137, "Must declare the scalar variable \"" + sv.Variable.Name + "\".");
                vars[sv.Variable.Name] = Eval(sv.Expression, vt);
                break;
            case UseStatement u:
                string old = Db;
                Open(u.DatabaseName.Value);
                Out.EnvDb(Db, old);
                break;
            case CreateDatabaseStatement c:
                if (Exists(c.DatabaseName.Value)) throw new SqlError(1801, "Database '" + c.DatabaseName.Value + "' already exists. Choose a different database name.");
                File.WriteAllBytes(PathOf(c.DatabaseName.Value), new byte[0]);
                break;
            case AlterDatabaseSetStatement a:
                // This only marks other sessions on the database as needing to reopen; the option
                // being set, such as SINGLE_USER or READ_ONLY, is ignored, unlike SQL Server,
                // which applies it.
                KickOthers(a.DatabaseName.Value);
                break;
            case DropDatabaseStatement dd:
                foreach (var n in dd.Databases)
                {
                    if (!Exists(n.Value)) throw new SqlError(3701, "Cannot drop the database '" + n.Value + "', because it does not exist or you do not have permission.");
                    if (Db.Equals(n.Value, IC)) throw new SqlError(3702, "Cannot drop database \"" + n.Value + "\" because it is currently in use.");
                    // Other sessions using the database are made to reopen and the drop goes
                    // ahead, whereas SQL Server refuses with error 3702 while any other connection
                    // uses it.
                    KickOthers(n.Value);
                    if (attached.Remove(n.Value)) Exec("DETACH DATABASE " + Q(n.Value.ToLowerInvariant()));
                    File.Delete(PathOf(n.Value));
                }
                break;
            case BackupDatabaseStatement bk:
                string src = bk.DatabaseName.Identifier?.Value ?? (bk.DatabaseName.ValueExpression as StringLiteral)?.Value;
                string dst = (bk.Devices[0].PhysicalDevice as StringLiteral)?.Value;
                if (!Exists(src)) throw new SqlError(911, "Database '" + src + "' does not exist. Make sure that the name is entered correctly.");
                // This writes a plain copy of the SQLite file rather than a SQL Server backup set,
                // and every device after the first and every WITH option are ignored.
                try { File.Copy(PathOf(src), dst, true); }
                catch (Exception e) { throw new SqlError(3201, "Cannot open backup device '" + dst + "'. Operating system error (" + e.Message + ")."); }
                break;
            case ExecuteStatement ex:
                var proc = (ex.ExecuteSpecification.ExecutableEntity as ExecutableProcedureReference)?.ProcedureReference?.ProcedureReference?.Name;
                // Only this one procedure name is accepted and it does nothing, whereas SQL Server
                // deletes the backup history rows from msdb.
                if (proc == null || !proc.BaseIdentifier.Value.Equals("sp_delete_database_backuphistory", IC))
                    throw new SqlError(2812, "Could not find stored procedure '" + (proc?.BaseIdentifier.Value ?? "") + "'.");
                break;
            case SetIdentityInsertStatement si:
                // Any number of tables can have IDENTITY_INSERT on at once here, whereas SQL
                // Server allows one table per session and fails on a second.
                if (si.IsOn) IdentityInsert.Add(si.Table.BaseIdentifier.Value); else IdentityInsert.Remove(si.Table.BaseIdentifier.Value);
                break;
            // SET options are accepted and ignored, so SET NOCOUNT ON still leaves the row count
            // in every DONE token, unlike SQL Server.
            case PredicateSetStatement _: case SetOnOffStatement _:
                break;
            case CreateTableStatement ct:
                CreateTable(ct);
                break;
            case DropTableStatement dt:
                foreach (var o in dt.Objects) { var (sc, nm) = Resolve(o); Exec("DROP TABLE " + (dt.IsIfExists ? "IF EXISTS " : "") + Q(sc) + "." + Q(nm)); }
                break;
            case TruncateTableStatement t:
                {
                    var (sc, nm) = Resolve(t.TableName);
                    Exec("DELETE FROM " + Q(sc) + "." + Q(nm));
                    if (Columns(sc, nm).Any(c => c.Identity)) Exec("DELETE FROM " + Q(sc) + ".sqlite_sequence WHERE name=" + "'" + nm.Replace("'", "''") + "'");
                }
                break;
            case SelectStatement _: case InsertStatement _: case UpdateStatement _: case DeleteStatement _:
                Dml(s);
                break;
            default:
                throw new SqlError(40000, "The SQL Server stand-in does not support " + s.GetType().Name + ".");
        }
    }

    void KickOthers(string db)
    {
        lock (All)
            foreach (var o in All.Where(o => o != this && o.Db != null && (o.Db.Equals(db, IC) || o.attached.Contains(db)))) o.stale = true;
    }

    public string VarType(string name) => varTypes.TryGetValue(name, out var t) ? t : null;

    object Eval(ScalarExpression e, string type) => Scalar("SELECT tsql_cv('" + type.Replace("'", "''") + "', " + new Tr(this, e).Sql + ")");

    public static string TypeText(DataTypeReference t)
    {
        string n = t.Name.BaseIdentifier.Value.ToLowerInvariant();
        var ps = (t as ParameterizedDataTypeReference)?.Parameters;
        if (ps == null || ps.Count == 0) return n;
        if (ps.Any(p => p is MaxLiteral)) return n.StartsWith("n") ? "ntext" : "text";
        return n + "(" + string.Join(",", ps.Select(p => p.Value)) + ")";
    }

    public (string, string) Resolve(SchemaObjectName n)
    {
        string db = n.DatabaseIdentifier?.Value;
        if (db == null || db.Equals(Db, IC)) return ("main", n.BaseIdentifier.Value);
        if (!attached.Contains(db))
        {
            if (!Exists(db)) throw new SqlError(911, "Database '" + db + "' does not exist. Make sure that the name is entered correctly.");
            Exec("ATTACH DATABASE '" + PathOf(db).Replace("'", "''") + "' AS " + Q(db.ToLowerInvariant()));
            attached.Add(db);
        }
        return (db.ToLowerInvariant(), n.BaseIdentifier.Value);
    }

    public List<(string Name, string Type, bool Identity)> Columns(string schema, string table)
    {
        var r = Query("PRAGMA " + Q(schema) + ".table_info(" + Q(table) + ")", null);
        return r.Rows.Select(x => ((string)x[1], (string)x[2], ((string)x[2]).Equals("integer", IC) && (long)x[5] > 0)).ToList();
    }

    void CreateTable(CreateTableStatement c)
    {
        var (schema, name) = Resolve(c.SchemaObjectName);
        var d = c.Definition;
        bool ident = d.ColumnDefinitions.Any(x => x.IdentityOptions != null);
        var parts = new List<string>();
        foreach (var col in d.ColumnDefinitions)
        {
            string n = col.ColumnIdentifier.Value, t = TypeText(col.DataType);
            // The identity seed and increment are ignored, so numbering starts at 1 and steps by
            // 1, and the column always becomes the primary key, whereas SQL Server keeps
            // IDENTITY(seed, increment) and makes no key unless one is declared.
            if (col.IdentityOptions != null) { parts.Add(Q(n) + " INTEGER PRIMARY KEY AUTOINCREMENT"); continue; }
            // NOCASE ignores case only for ASCII letters, so it imitates a case-insensitive SQL
            // Server collation for plain English text but not for accented letters.
            string s = Q(n) + " " + t + (Conv.Kind(t) == K.Str ? " COLLATE NOCASE" : "");
            foreach (var k in col.Constraints)
            {
                if (k is NullableConstraintDefinition nc && !nc.Nullable) s += " NOT NULL";
                // When the table has an identity column, a declared primary key on another column
                // becomes only UNIQUE here, whereas SQL Server would make it the primary key.
                if (k is UniqueConstraintDefinition u) s += u.IsPrimaryKey && !ident ? " PRIMARY KEY" : " UNIQUE";
            }
            if (col.DefaultConstraint != null) s += " DEFAULT (" + new Tr(this, col.DefaultConstraint.Expression).Sql + ")";
            parts.Add(s);
        }
        foreach (var u in d.TableConstraints.OfType<UniqueConstraintDefinition>())
        {
            var cols = u.Columns.Select(x => x.Column.MultiPartIdentifier.Identifiers.Last().Value).ToList();
            if (cols.Count == 1 && d.ColumnDefinitions.Any(x => x.IdentityOptions != null && x.ColumnIdentifier.Value.Equals(cols[0], IC))) continue;
            parts.Add((u.IsPrimaryKey && !ident ? "PRIMARY KEY (" : "UNIQUE (") + string.Join(",", cols.Select(Q)) + ")");
        }
        try { Exec("CREATE TABLE " + Q(schema) + "." + Q(name) + " (" + string.Join(", ", parts) + ")"); }
        catch (SqlError e) when (e.Message.Contains("already exists"))
        { throw new SqlError(2714, "There is already an object named '" + name + "' in the database."); }
    }

    static QuerySpecification First(QueryExpression q) => q switch
    {
        QuerySpecification s => s,
        BinaryQueryExpression b => First(b.FirstQueryExpression),
        QueryParenthesisExpression p => First(p.QueryExpression),
        _ => null
    };

    void Dml(TSqlStatement s)
    {
        var tr = new Tr(this, s);
        if (s is SelectStatement sel)
        {
            var q = First(sel.QueryExpression);
            var r = Query(tr.Sql, q, tr);
            if (q != null && q.SelectElements.Any(e => e is SelectSetVariable))
            {
                var els = q.SelectElements.OfType<SelectSetVariable>().ToList();
                foreach (var row in r.Rows)
                    for (int i = 0; i < els.Count; i++)
                        vars[els[i].Variable.Name] = Conv.To(varTypes.TryGetValue(els[i].Variable.Name, out var t) ? t : "sql_variant", row[i]);
                Done(0xC1, r.Rows.Count, true);
                return;
            }
            Out.Rows(r);
            Done(0xC1, r.Rows.Count, true);
            return;
        }
        long n = Exec(tr.Sql);
        if (s is InsertStatement && tr.InsertTab != null && tr.InsertTab.HasIdentity && n > 0) Identity = raw.sqlite3_last_insert_rowid(conn.Handle);
        Done(s is InsertStatement ? 0xC3 : s is UpdateStatement ? 0xC5 : 0xC4, n, true);
    }

    sqlite3_stmt Prepare(string sql)
    {
        if (raw.sqlite3_prepare_v2(conn.Handle, sql, out sqlite3_stmt st) != raw.SQLITE_OK) throw Err();
        int n = raw.sqlite3_bind_parameter_count(st);
        for (int i = 1; i <= n; i++)
        {
            string name = raw.sqlite3_bind_parameter_name(st, i).utf8_to_string();
            if (vars == null || !vars.TryGetValue(name, out var v))
            {
                st.Dispose();
                throw new SqlError(137, "Must declare the scalar variable \"" + name + "\".");
            }
            switch (v)
            {
                case null: raw.sqlite3_bind_null(st, i); break;
                case long l: raw.sqlite3_bind_int64(st, i, l); break;
                case double d: raw.sqlite3_bind_double(st, i, d); break;
                case byte[] b: raw.sqlite3_bind_blob(st, i, b); break;
                default: raw.sqlite3_bind_text(st, i, Conv.Str(v)); break;
            }
        }
        return st;
    }

    SqlError Err()
    {
        string m = raw.sqlite3_errmsg(conn.Handle).utf8_to_string();
        string Arg(string p) => m.Substring(m.IndexOf(p) + p.Length).Trim();
        var mm = System.Text.RegularExpressions.Regex.Match(m, @"Msg (\d+): (.*)");
        if (mm.Success) return new SqlError(int.Parse(mm.Groups[1].Value), mm.Groups[2].Value);
        if (m.StartsWith("no such table:")) return new SqlError(208, "Invalid object name '" + Arg("no such table:").Replace("main.", "") + "'.");
        if (m.StartsWith("no such column:")) return new SqlError(207, "Invalid column name '" + Arg("no such column:") + "'.");
        if (m.Contains("syntax error")) return new SqlError(102, "Incorrect syntax: " + m);
        // The message lists SQLite's table.column pairs, whereas SQL Server names the constraint,
        // the object and the duplicate value.
        if (m.StartsWith("UNIQUE constraint failed")) return new SqlError(2627, "Violation of PRIMARY KEY or UNIQUE KEY constraint. Cannot insert duplicate key (" + Arg("failed:") + ").", 14);
        if (m.StartsWith("NOT NULL constraint failed")) return new SqlError(515, "Cannot insert the value NULL into column '" + Arg("failed:") + "'; column does not allow nulls.");
        if (m.Contains("values for") || m.Contains("values were supplied")) return new SqlError(213, "Column name or number of supplied values does not match table definition.");
        // Any other SQLite error keeps its own text under number 50000 rather than a SQL Server
        // error number.
        return new SqlError(50000, m);
    }

    long Exec(string sql)
    {
        var st = Prepare(sql);
        try
        {
            int rc;
            while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW) { }
            if (rc != raw.SQLITE_DONE) throw Err();
            return raw.sqlite3_changes(conn.Handle);
        }
        finally { st.Dispose(); }
    }

    object Scalar(string sql)
    {
        var r = Query(sql, null);
        return r.Rows.Count > 0 ? r.Rows[0][0] : null;
    }

    Result Query(string sql, QuerySpecification q, Tr tr = null)
    {
        var st = Prepare(sql);
        var r = new Result();
        try
        {
            int n = raw.sqlite3_column_count(st), rc;
            while ((rc = raw.sqlite3_step(st)) == raw.SQLITE_ROW)
            {
                var row = new object[n];
                for (int i = 0; i < n; i++)
                    switch (raw.sqlite3_column_type(st, i))
                    {
                        case raw.SQLITE_INTEGER: row[i] = raw.sqlite3_column_int64(st, i); break;
                        case raw.SQLITE_FLOAT: row[i] = raw.sqlite3_column_double(st, i); break;
                        case raw.SQLITE_TEXT: row[i] = raw.sqlite3_column_text(st, i).utf8_to_string(); break;
                        case raw.SQLITE_BLOB: row[i] = raw.sqlite3_column_blob(st, i).ToArray(); break;
                    }
                r.Rows.Add(row);
            }
            if (rc != raw.SQLITE_DONE) throw Err();
            var els = q != null && !q.SelectElements.Any(e => e is SelectStarExpression) && q.SelectElements.Count == n ? q.SelectElements : null;
            for (int i = 0; i < n; i++)
            {
                var c = new Col { Name = raw.sqlite3_column_name(st, i).utf8_to_string(), Type = raw.sqlite3_column_decltype(st, i).utf8_to_string() };
                var e = els?[i] as SelectScalarExpression;
                if (e != null && e.ColumnName == null && !(e.Expression is ColumnReferenceExpression)) c.Name = "";
                if (e?.ColumnName != null) c.Name = e.ColumnName.Value;
                if (c.Type == null && e != null) c.Type = tr?.Infer(e.Expression);
                if (c.Type == null)
                {
                    var vals = r.Rows.Select(x => x[i]).Where(x => x != null).ToList();
                    c.Type = vals.Any(x => x is string) ? "nvarchar" : vals.Any(x => x is double) ? "float"
                        : vals.Any(x => x is long l && (l > int.MaxValue || l < int.MinValue)) ? "bigint" : "int";
                }
                r.Cols.Add(c);
            }
            return r;
        }
        finally { st.Dispose(); }
    }
}

// Turns one T-SQL fragment into SQLite SQL by editing its token stream where the AST says so.
class Tr : TSqlFragmentVisitor
{
    const StringComparison IC = StringComparison.OrdinalIgnoreCase;
    /// <summary>
    /// This is local time with millisecond digits; SQL Server's GETDATE gives a datetime rounded to
    /// its 1/300-second steps and SYSDATETIME gives seven fractional digits, while both become the
    /// same text here.
    /// </summary>
    const string Now = "strftime('%Y-%m-%d %H:%M:%f','now','localtime')";
    readonly Session session;
    readonly TSqlFragment fragment;
    readonly IList<TSqlParserToken> tokens;
    readonly Dictionary<int, string> replaced = new Dictionary<int, string>();
    readonly Dictionary<int, List<string>> pre = new Dictionary<int, List<string>>(), post = new Dictionary<int, List<string>>();
    public readonly List<Tab> Tabs = new List<Tab>();
    public Tab InsertTab;

    class Collect : TSqlFragmentVisitor
    {
        readonly Tr tr;
        public Collect(Tr t) { tr = t; }
        public override void Visit(NamedTableReference t)
        {
            if (t.SchemaObject.BaseIdentifier.Value.Equals("sysobjects", IC)) return;
            var (sc, nm) = tr.session.Resolve(t.SchemaObject);
            tr.Tabs.Add(new Tab { Node = t, Name = nm, Alias = t.Alias?.Value, Cols = tr.session.Columns(sc, nm) });
        }
    }

    public Tr(Session s, TSqlFragment f)
    {
        session = s; fragment = f; tokens = f.ScriptTokenStream;
        f.Accept(new Collect(this));
        f.Accept(this);
    }

    public string Sql
    {
        get
        {
            var sb = new System.Text.StringBuilder();
            for (int i = fragment.FirstTokenIndex; i <= fragment.LastTokenIndex; i++)
            {
                if (pre.TryGetValue(i, out var p)) p.ForEach(x => sb.Append(x));
                if (replaced.TryGetValue(i, out var r)) sb.Append(r);
                else
                {
                    var t = tokens[i];
                    if (t.TokenType == TSqlTokenType.QuotedIdentifier && t.Text.StartsWith("["))
                        sb.Append("\"" + t.Text.Substring(1, t.Text.Length - 2).Replace("]]", "]").Replace("\"", "\"\"") + "\"");
                    else if (t.TokenType == TSqlTokenType.UnicodeStringLiteral) sb.Append(t.Text.Substring(1));
                    else sb.Append(t.Text);
                }
                if (post.TryGetValue(i, out var q)) q.ForEach(x => sb.Append(x));
            }
            return sb.ToString();
        }
    }

    void Pre(int i, string s) { if (!pre.ContainsKey(i)) pre[i] = new List<string>(); pre[i].Add(s); }
    void Post(int i, string s) { if (!post.ContainsKey(i)) post[i] = new List<string>(); post[i].Insert(0, s); }
    void Replace(int a, int b, string s) { for (int i = a; i <= b; i++) replaced[i] = i == a ? s : ""; }
    void Replace(TSqlFragment f, string s) => Replace(f.FirstTokenIndex, f.LastTokenIndex, s);
    void Wrap(TSqlFragment f, string type) { Pre(f.FirstTokenIndex, "tsql_cv('" + type.Replace("'", "''") + "',"); Post(f.LastTokenIndex, ")"); }
    string Text(TSqlFragment f) => string.Concat(Enumerable.Range(f.FirstTokenIndex, f.LastTokenIndex - f.FirstTokenIndex + 1).Select(i => tokens[i].Text));
    bool Has(int a, int b, TSqlTokenType k) => Enumerable.Range(a, Math.Max(0, b - a)).Any(i => tokens[i].TokenType == k);

    string ColType(ColumnReferenceExpression c)
    {
        var ids = c.MultiPartIdentifier?.Identifiers;
        if (ids == null || ids.Count == 0) return null;
        string col = ids[ids.Count - 1].Value, q = ids.Count > 1 ? ids[ids.Count - 2].Value : null;
        foreach (var t in Tabs)
            if (q == null || q.Equals(t.Alias ?? t.Name, IC) || q.Equals(t.Name, IC))
            {
                var ty = t.Type(col);
                if (ty != null) return ty;
            }
        return null;
    }

    public string Infer(ScalarExpression e)
    {
        switch (e)
        {
            case ParenthesisExpression p: return Infer(p.Expression);
            case ColumnReferenceExpression c: return ColType(c);
            case CastCall c: return Session.TypeText(c.DataType);
            case ConvertCall c: return Session.TypeText(c.DataType);
            case GlobalVariableExpression g when g.Name.Equals("@@identity", IC): return "decimal(38,0)";
            case StringLiteral _: return "nvarchar";
            case VariableReference v: return session.VarType(v.Name);
            case IntegerLiteral _: return "int";
            case BinaryExpression b: return Infer(b.FirstExpression) == "nvarchar" || Infer(b.SecondExpression) == "nvarchar" ? "nvarchar" : null;
            case FunctionCall f:
                switch (f.FunctionName.Value.ToLowerInvariant())
                {
                    case "count": case "datediff": case "datepart": case "year": case "month": case "day": case "len": case "charindex": return "int";
                    case "scope_identity": return "decimal(38,0)";
                    case "getdate": case "dateadd": return "datetime";
                    case "substring": case "upper": case "lower": case "ltrim": case "rtrim": case "replace": case "left": case "right": return "nvarchar";
                    case "sum": case "min": case "max": case "avg": case "isnull":
                        return f.Parameters.Count > 0 ? Infer(f.Parameters[0]) : null;
                }
                return null;
        }
        return null;
    }

    public override void Visit(NamedTableReference t)
    {
        var n = t.SchemaObject;
        // Only user tables are listed, each with type U and its SQLite rowid as id, whereas SQL
        // Server's sysobjects also lists views, procedures, constraints and system objects with
        // their own object ids.
        if (n.BaseIdentifier.Value.Equals("sysobjects", IC))
            Replace(n, "(select name, rowid as id, 'U' as type, 'U' as xtype from \"" + session.Resolve(n).Item1 + "\".sqlite_master where type='table' and name not like 'sqlite%')" + (t.Alias == null ? " sysobjects" : ""));
        else if (n.DatabaseIdentifier != null || n.SchemaIdentifier != null)
        {
            var (sc, nm) = session.Resolve(n);
            Replace(n, "\"" + sc + "\".\"" + nm.Replace("\"", "\"\"") + "\"");
        }
        else Pre(n.FirstTokenIndex, "main.");
    }

    public override void Visit(BinaryExpression b)
    {
        if (b.BinaryExpressionType != BinaryExpressionType.Add) return;
        Pre(b.FirstTokenIndex, "tsql_add(");
        for (int i = b.FirstExpression.LastTokenIndex + 1; i < b.SecondExpression.FirstTokenIndex; i++)
            if (tokens[i].TokenType == TSqlTokenType.Plus) { replaced[i] = ","; break; }
        Post(b.LastTokenIndex, ")");
    }

    public override void Visit(FunctionCall f)
    {
        string n = f.FunctionName.Value.ToLowerInvariant();
        if (n == "getdate" || n == "sysdatetime") Replace(f, Now);
        else if (n == "isnull") replaced[f.FunctionName.FirstTokenIndex] = "ifnull";
        else if ((n == "datediff" || n == "dateadd" || n == "datepart" || n == "datename") && f.Parameters.Count > 0)
            Replace(f.Parameters[0], "'" + Text(f.Parameters[0]).Trim() + "'");
    }

    public override void Visit(ConvertCall c)
    {
        Replace(c.FirstTokenIndex, c.Parameter.FirstTokenIndex - 1, "tsql_convert('" + Session.TypeText(c.DataType) + "', ");
    }

    public override void Visit(CastCall c)
    {
        Replace(c.FirstTokenIndex, c.Parameter.FirstTokenIndex - 1, "tsql_convert('" + Session.TypeText(c.DataType) + "', ");
        Replace(c.Parameter.LastTokenIndex + 1, c.LastTokenIndex, ")");
    }

    public override void Visit(GlobalVariableExpression g)
    {
        if (g.Name.Equals("@@identity", IC)) Replace(g, "scope_identity()");
        else if (g.Name.Equals("@@rowcount", IC)) Replace(g, "changes()");
    }

    public override void Visit(QuerySpecification q)
    {
        if (q.TopRowFilter == null) return;
        string n = Text(q.TopRowFilter.Expression);
        // PERCENT and WITH TIES are dropped with the rest of the TOP clause, so TOP 10 PERCENT
        // returns 10 rows here.
        Replace(q.TopRowFilter, "");
        Post(q.LastTokenIndex, " LIMIT " + n);
    }

    public override void Visit(SelectSetVariable v) => Replace(v.Variable.FirstTokenIndex, v.Expression.FirstTokenIndex - 1, "");

    void DateSide(ScalarExpression col, ScalarExpression other)
    {
        if (col is ColumnReferenceExpression c && !(other is ColumnReferenceExpression) && Conv.Kind(ColType(c)) == K.Date) Wrap(other, "datetime");
    }

    public override void Visit(BooleanComparisonExpression b) { DateSide(b.FirstExpression, b.SecondExpression); DateSide(b.SecondExpression, b.FirstExpression); }

    public override void Visit(BooleanTernaryExpression b) { DateSide(b.FirstExpression, b.SecondExpression); DateSide(b.FirstExpression, b.ThirdExpression); }

    Tab TabOf(TableReference t) => Tabs.FirstOrDefault(x => x.Node == t);

    public override void Visit(InsertSpecification ins)
    {
        var t = TabOf(ins.Target);
        if (t == null) return;
        InsertTab = t;
        if (!Has(ins.FirstTokenIndex, ins.Target.FirstTokenIndex, TSqlTokenType.Into)) Pre(ins.Target.FirstTokenIndex, "INTO ");
        var cols = ins.Columns.Select(c => c.MultiPartIdentifier.Identifiers.Last().Value).ToList();
        if (!session.IdentityInsert.Contains(t.Name) && t.Cols.Any(c => c.Identity && cols.Contains(c.Name, StringComparer.OrdinalIgnoreCase)))
            throw new SqlError(544, "Cannot insert explicit value for identity column in table '" + t.Name + "' when IDENTITY_INSERT is set to OFF.");
        if (cols.Count == 0)
        {
            cols = t.Cols.Where(c => !c.Identity).Select(c => c.Name).ToList();
            Post(ins.Target.LastTokenIndex, " (" + string.Join(",", cols.Select(c => "\"" + c + "\"")) + ")");
        }
        if (ins.InsertSource is ValuesInsertSource v)
            foreach (var row in v.RowValues)
                for (int i = 0; i < row.ColumnValues.Count && i < cols.Count; i++)
                {
                    var ty = t.Type(cols[i]);
                    if (ty != null) Wrap(row.ColumnValues[i], ty);
                }
    }

    public override void Visit(UpdateSpecification u)
    {
        var t = TabOf(u.Target) ?? Tabs.FirstOrDefault();
        if (t == null) return;
        foreach (var a in u.SetClauses.OfType<AssignmentSetClause>())
        {
            var ty = a.Column == null ? null : t.Type(a.Column.MultiPartIdentifier.Identifiers.Last().Value);
            if (ty != null) Wrap(a.NewValue, ty);
        }
    }

    public override void Visit(DeleteSpecification d)
    {
        if (!Has(d.FirstTokenIndex, d.Target.FirstTokenIndex, TSqlTokenType.From)) Pre(d.Target.FirstTokenIndex, "FROM ");
    }
}
