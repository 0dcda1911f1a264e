// Stand-in for System.Data.OleDb: the Access engine can't be had, so every call is handed on
// to SQLite through Mono.Data.Sqlite. Only the members the site calls; the few Jet SQL forms it
// sends (select top N, #date#, '...'+col concatenation) are rewritten in OleDbCommand.ToSqlite.
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        internal readonly SqliteConnection Inner;
        public OleDbConnection(string connectionString) { Inner = new SqliteConnection(connectionString); }
        public string ConnectionString { get { return Inner.ConnectionString; } }
        public ConnectionState State { get { return Inner.State; } }
        public void Open() { Inner.Open(); }
        public void Close() { Inner.Close(); }
        public void Dispose() { Inner.Dispose(); }
    }

    public class OleDbParameter
    {
        public OleDbParameter(string name, object value) { ParameterName = name; Value = value; }
        public string ParameterName { get; set; }
        public object Value { get; set; }
    }

    public class OleDbParameterCollection
    {
        internal readonly List<OleDbParameter> Items = new List<OleDbParameter>();
        public OleDbParameter Add(OleDbParameter p) { Items.Add(p); return p; }
        public OleDbParameter AddWithValue(string name, object value) { return Add(new OleDbParameter(name, value)); }
    }

    public class OleDbCommand : IDisposable
    {
        const string DateForm = "yyyy-MM-dd HH:mm:ss";
        SqliteCommand inner;
        public OleDbCommand() { }
        public OleDbCommand(string sql, OleDbConnection conn) { CommandText = sql; Connection = conn; }
        public string CommandText { get; set; }
        public OleDbConnection Connection { get; set; }
        public OleDbParameterCollection Parameters { get; } = new OleDbParameterCollection();

        public int ExecuteNonQuery() { return Build().ExecuteNonQuery(); }
        public object ExecuteScalar() { return Build().ExecuteScalar(); }
        public OleDbDataReader ExecuteReader() { return new OleDbDataReader(Build().ExecuteReader(), null); }
        /// <summary>
        /// Only CloseConnection is acted on here and other flags are ignored, while the real
        /// command passes the whole behavior to the provider.
        /// </summary>
        public OleDbDataReader ExecuteReader(CommandBehavior behavior) { return new OleDbDataReader(Build().ExecuteReader(), (behavior & CommandBehavior.CloseConnection) != 0 ? Connection.Inner : null); }
        public void Dispose() { if (inner != null) inner.Dispose(); }

        SqliteCommand Build()
        {
            Dispose();
            inner = new SqliteCommand(ToSqlite(CommandText), Connection.Inner);
            foreach (OleDbParameter p in Parameters.Items)
            {
                // DateTime values are sent as invariant "yyyy-MM-dd HH:mm:ss" text, whereas the
                // real provider passes a date value.
                object v = p.Value is DateTime ? ((DateTime)p.Value).ToString(DateForm, CultureInfo.InvariantCulture) : p.Value;
                inner.Parameters.Add(new SqliteParameter { Value = v ?? DBNull.Value });
            }
            return inner;
        }

        internal static string ToSqlite(string sql)
        {
            // odd parts are string literals, left untouched
            string[] parts = Regex.Split(sql, "('(?:[^']|'')*')");
            for (int i = 0; i < parts.Length; i += 2)
            {
                string s = Regex.Replace(parts[i], "#([^#]+)#", m =>
                {
                    DateTime d;
                    return DateTime.TryParse(m.Groups[1].Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)
                        ? "'" + d.ToString(DateForm, CultureInfo.InvariantCulture) + "'" : m.Value;
                });
                if (i > 0) s = Regex.Replace(s, @"^(\s*)\+", "$1||");
                if (i < parts.Length - 1) s = Regex.Replace(s, @"\+(\s*)$", "||$1");
                parts[i] = s;
            }
            Match top = Regex.Match(parts[0], @"^\s*select\s+top\s+(\d+)\s+", RegexOptions.IgnoreCase);
            if (!top.Success) return string.Concat(parts);
            parts[0] = "select " + parts[0].Substring(top.Length);
            return string.Concat(parts).TrimEnd().TrimEnd(';').TrimEnd() + " limit " + top.Groups[1].Value;
        }
    }

    // Reads every row at once and finishes the SQLite statement, so no read lock outlives the query
    // (Access lets a page write while one of its readers is still open).
    public class OleDbDataReader : IDisposable
    {
        readonly string[] names;
        readonly List<object[]> rows = new List<object[]>();
        readonly SqliteConnection conn;
        int n = -1;
        bool closed;
        internal OleDbDataReader(SqliteDataReader r, SqliteConnection closeWith)
        {
            names = new string[r.FieldCount];
            for (int i = 0; i < names.Length; i++) names[i] = r.GetName(i);
            while (r.Read())
            {
                object[] row = new object[names.Length];
                r.GetValues(row);
                rows.Add(row);
            }
            r.Close();
            conn = closeWith;
        }
        public bool Read() { return ++n < rows.Count; }
        public void Close() { closed = true; if (conn != null) conn.Close(); }
        public void Dispose() { Close(); }
        public bool IsClosed { get { return closed; } }
        public bool HasRows { get { return rows.Count > 0; } }
        public int FieldCount { get { return names.Length; } }
        public string GetName(int i) { return names[i]; }
        public object GetValue(int i) { return rows[n][i]; }
        public bool IsDBNull(int i) { return rows[n][i] is DBNull; }
        /// <summary>
        /// Converts any value to text, turning DBNull into "", whereas the real GetString throws
        /// InvalidCastException for non-string data and for DBNull.
        /// </summary>
        public string GetString(int i) { return Convert.ToString(GetValue(i), CultureInfo.InvariantCulture); }
        public object this[int i] { get { return GetValue(i); } }
        public object this[string name] { get { return GetValue(GetOrdinal(name)); } }

        public int GetInt32(int i)
        {
            object v = GetValue(i);
            // DBNull gives 0, and any number or numeric text is converted through double, rounding
            // half to even (2.5 gives 2); the real GetInt32 throws on DBNull or a non-integer
            // column.
            return v is DBNull ? 0 : Convert.ToInt32(Convert.ToDouble(v, CultureInfo.InvariantCulture));
        }

        public int GetOrdinal(string name)
        {
            for (int i = 0; i < names.Length; i++)
                if (string.Equals(names[i], name, StringComparison.OrdinalIgnoreCase)) return i;
            throw new IndexOutOfRangeException(name);
        }
    }

    public class OleDbDataAdapter
    {
        readonly OleDbCommand cmd;
        public OleDbDataAdapter(string sql, OleDbConnection conn) : this(new OleDbCommand(sql, conn)) { }
        public OleDbDataAdapter(OleDbCommand command) { cmd = command; }

        public int Fill(System.Data.DataSet ds, int startRecord, int maxRecords, string srcTable)
        {
            return Fill(ds.Tables[srcTable] ?? ds.Tables.Add(srcTable), startRecord, maxRecords);
        }

        public int Fill(DataTable table) { return Fill(table, 0, 0); }

        int Fill(DataTable t, int start, int max)
        {
            bool b_open = cmd.Connection.State != ConnectionState.Open;
            if (b_open) cmd.Connection.Open();
            try
            {
                using (OleDbDataReader odr = cmd.ExecuteReader())
                {
                    for (int i = 0; i < odr.FieldCount; i++)
                        if (!t.Columns.Contains(odr.GetName(i))) t.Columns.Add(odr.GetName(i), typeof(object));
                    int n = 0;
                    for (int k = 0; (max == 0 || n < max) && odr.Read(); k++)
                    {
                        if (k < start) continue;
                        DataRow row = t.NewRow();
                        for (int i = 0; i < odr.FieldCount; i++) row[odr.GetName(i)] = odr.GetValue(i);
                        t.Rows.Add(row);
                        n++;
                    }
                    return n;
                }
            }
            finally
            {
                if (b_open) cmd.Connection.Close();
            }
        }
    }
}
