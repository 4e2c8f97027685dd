using System;
using System.Linq;
using FirebirdSql.Data.FirebirdClient;
using Zebra.DataAccess;

/// <summary>
/// The setup's database, reached with the connection that BaseStorage builds; values go in as
/// parameters @p0, @p1, ...
/// </summary>
static class Db
{
    public static readonly string[] Tables =
    {
        "TB_CUSTOMER", "TB_CUST_ORDER", "TB_CUST_PROJECT", "TB_CUST_RESP", "TB_PDATA_DESPOOL", "TB_PDATA_IMAGE",
        "TB_PDATA_INK", "TB_PDATA_JOB", "TB_PDATA_MEDIATYPE", "TB_PDATA_PRINTENV", "TB_PDATA_PRINTER", "TB_PDATA_RIP"
    };

    public static object Exec(string sql, params object[] values)
    {
        using (var conn = new FbConnection(new BaseStorage().Connection))
        using (var cmd = new FbCommand(sql, conn))
        {
            for (int i = 0; i < values.Length; i++)
                cmd.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
            conn.Open();
            return cmd.ExecuteScalar();
        }
    }

    public static void Insert(string table, string columns, params object[] values)
    {
        string parameters = string.Join(", ", values.Select((v, i) => "@p" + i));
        Exec("insert into " + table + " (" + columns + ") values (" + parameters + ")", values);
    }

    public static int Count(string table, string where)
    {
        return Convert.ToInt32(Exec("select count(*) from " + table + " where " + where));
    }

    /// <summary>No rows in the data tables, and the version row flagged new.</summary>
    public static void Reset()
    {
        foreach (string table in Tables)
            Exec("delete from " + table);
        Exec("update TB_PDATA_VERSION set NEW_DATABASE = @p0", 1);
    }
}
