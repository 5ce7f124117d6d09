/*
 * Runs SQL against the database named by the connectionString setting, through one shared
 * instance. Each call opens its own connection from Helper.GetCon and builds its command in
 * CreateCommand. Both are disposed before the call returns, except in ExeDataReader, where the
 * connection stays open until the caller closes the reader. The overloads without parameters pass
 * null, which CreateCommand skips.
 */
using System;
using System.Data;
using System.Data.SqlClient;

public class DBHelper
{
    private static readonly DBHelper instance = new DBHelper();

    public static DBHelper Instance
    {
        get
        {
            return instance;
        }
    }

    public DataSet ExeDataSet(string sql)
    {
        return ExeDataSet(sql, null);
    }

    public DataSet ExeDataSet(string sql, SqlParameter[] ps)
    {
        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
        using (SqlCommand cmd = CreateCommand(conn, sql, ps))
        {
            DataSet ds = new DataSet();
            // Fill opens and closes the connection itself, so this method has no conn.Open.
            new SqlDataAdapter(cmd).Fill(ds);
            // Clearing detaches the caller's SqlParameter objects from this command, so the same
            // array can be passed to another command; a parameter that still belongs to one
            // command cannot be added to a second.
            cmd.Parameters.Clear();
            return ds;
        }
    }

    public int ExeNonquery(string sql)
    {
        return ExeNonquery(sql, null);
    }

    public int ExeNonquery(string sql, SqlParameter[] ps)
    {
        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
        using (SqlCommand cmd = CreateCommand(conn, sql, ps))
        {
            conn.Open();
            int n = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return n;
        }
    }

    public object ExeScalar(string sql)
    {
        return ExeScalar(sql, null);
    }

    public object ExeScalar(string sql, SqlParameter[] ps)
    {
        using (SqlConnection conn = new SqlConnection(Helper.GetCon()))
        using (SqlCommand cmd = CreateCommand(conn, sql, ps))
        {
            conn.Open();
            object o = cmd.ExecuteScalar();
            cmd.Parameters.Clear();
            return o;
        }
    }

    // the connection closes with the reader
    public SqlDataReader ExeDataReader(string sql)
    {
        SqlConnection conn = new SqlConnection(Helper.GetCon());
        SqlCommand cmd = CreateCommand(conn, sql, null);
        conn.Open();
        return cmd.ExecuteReader(CommandBehavior.CloseConnection);
    }

    private SqlCommand CreateCommand(SqlConnection conn, string sql, SqlParameter[] ps)
    {
        SqlCommand cmd = new SqlCommand(sql, conn);
        // 600 seconds, instead of the 30-second default.
        cmd.CommandTimeout = 600;
        if (ps != null)
        {
            foreach (SqlParameter p in ps)
            {
                // SqlClient treats a null Value as a parameter that was not supplied; DBNull.Value
                // sends SQL NULL instead. The caller's parameter object is changed in place.
                if (p.Value == null)
                {
                    p.Value = DBNull.Value;
                }
                cmd.Parameters.Add(p);
            }
        }
        return cmd;
    }
}
