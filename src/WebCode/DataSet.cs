/*
 * Single shared data-access object over an OleDb database whose file comes from the DataBase
 * setting: each call opens its own connection, binds values to positional '?' parameters, and
 * turns query errors into a TempLog entry plus an empty result or 0. On top of that it expands
 * @column@ row templates into strings and saves or deletes rows described by posted form fields
 * through Table. TempLog writes each message to a daily file and to the Sys_Error table.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace WebCode
{
    public class DataSet
    {
        private static DataSet instance = new DataSet();

        public static DataSet GetInstance()
        {
            return instance;
        }

        public static string ConnectionString
        {
            get { return "Data Source=" + function.MapPath(function.GetConfigValue("DataBase")); }
        }

        public OleDbConnection GetConnetion()
        {
            OleDbConnection conn = new OleDbConnection(ConnectionString);
            conn.Open();
            return conn;
        }

        private OleDbCommand GetCommand(string s_sql, object[] values)
        {
            // Each command owns a fresh open connection; whoever runs it must close it, through
            // the reader's CloseConnection or ExecuteSQL's finally.
            OleDbCommand cmd = new OleDbCommand(s_sql, GetConnetion());
            foreach (object o_value in values)
            {
                // Values bind strictly in the order of the '?' marks; null becomes an empty
                // string.
                cmd.Parameters.AddWithValue("?", o_value ?? "");
            }
            return cmd;
        }

        private void LogError(string s_sql, Exception ex)
        {
            TempLog.GetLogger("DataSet").WriteLog(s_sql + " | error=" + ex.Message);
        }

        public OleDbDataReader GetDataReader(string s_sql, params object[] values)
        {
            try
            {
                return GetCommand(s_sql, values).ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
            catch (Exception ex)
            {
                LogError(s_sql, ex);
                // On failure callers get an empty reader, so their Read loops end at once; this
                // opens another connection, so a failure to connect propagates from here.
                return GetCommand("select 0 where 1=0", new object[0]).ExecuteReader(System.Data.CommandBehavior.CloseConnection);
            }
        }

        public List<string> GetDataList(string s_sql, string s_template, params object[] values)
        {
            List<string> list = new List<string>();
            OleDbDataReader dr = GetDataReader(s_sql, values);
            while (dr.Read())
            {
                string s_row = s_template;
                for (int i = 0; i < dr.FieldCount; i++)
                {
                    string s_name = dr.GetName(i);
                    string s_value = dr.GetString(i);
                    // A column aliased like _Title_20 is cut to 20 characters by GetLimitChar.
                    Match m = Regex.Match(s_name, @"^_\w+_(?<len>\d+)$");
                    if (m.Success)
                    {
                        s_value = function.GetLimitChar(s_value, int.Parse(m.Groups["len"].Value));
                    }
                    // Replaces @name@ case-insensitively, doubling '$' so values stay literal:
                    // template "<b>@C_Name@</b>" with C_Name "A$1" gives "<b>A$1</b>".
                    s_row = Regex.Replace(s_row, "@" + Regex.Escape(s_name) + "@", s_value.Replace("$", "$$"), RegexOptions.IgnoreCase);
                }
                list.Add(s_row);
            }
            dr.Close();
            return list;
        }

        public string GetDataString(string s_sql, string s_template, params object[] values)
        {
            // Rows are concatenated with no separator; no rows, or a failed query, give an empty
            // string.
            return string.Join("", GetDataList(s_sql, s_template, values).ToArray());
        }

        public bool IsExist(string s_sql, params object[] values)
        {
            OleDbDataReader dr = GetDataReader(s_sql, values);
            // True when the query returns any row; a failed query also reads as false.
            bool b_exist = dr.Read();
            dr.Close();
            return b_exist;
        }

        public int ExecuteSQL(string s_sql, params object[] values)
        {
            OleDbCommand cmd = GetCommand(s_sql, values);
            try
            {
                return cmd.ExecuteNonQuery();
            }
            catch (Exception ex)
            {
                LogError(s_sql, ex);
                return 0;
            }
            finally
            {
                cmd.Connection.Close();
            }
        }

        /// 批量设置：s_set 为“列=值”，列须是表的字段，值作参数
        public void UpdateData(string s_table, string s_set, string s_ids)
        {
            // Splits at the first '=' only, so "C_Note=a=b" sets C_Note to "a=b"; the column must
            // be a field of the table or nothing runs.
            string[] arr = s_set.Split(new char[] { '=' }, 2);
            if (arr.Length == 2 && new Table(s_table).isField(arr[0].Trim()))
            {
                ExecuteSQL("update " + s_table + " set " + arr[0].Trim() + "=? where c_id in (" + s_ids + ")", arr[1]);
            }
        }

        public Dictionary<string, string> FormToData()
        {
            Dictionary<string, string> data = new Dictionary<string, string>();
            HttpRequest request = HttpContext.Current.Request;
            foreach (string s_key in request.Form.AllKeys)
            {
                if (s_key != null)
                {
                    // Keys are lowercased, so SaveData finds OperateTable as operatetable.
                    data[s_key.ToLower()] = request.Form[s_key];
                }
            }
            return data;
        }

        public bool SaveData()
        {
            return SaveData(FormToData());
        }

        public bool SaveData(Dictionary<string, string> data)
        {
            try
            {
                string s_id = data.ContainsKey("operatetable_id") ? data["operatetable_id"] : "";
                // A non-empty operatetable_id loads that row to update; otherwise a new row is
                // built. A missing operatetable key throws and ends in the alert below.
                Table table = string.IsNullOrEmpty(s_id) ? new Table(data["operatetable"]) : new Table(data["operatetable"], s_id);
                foreach (KeyValuePair<string, string> kvp in data)
                {
                    // Only keys naming table fields are copied; keys that are not fields, such as
                    // chklink, are skipped.
                    if (table.isField(kvp.Key))
                    {
                        table[kvp.Key] = kvp.Value;
                    }
                }
                table.AddOrUpdate();
                return true;
            }
            catch (Exception ex)
            {
                LogError("SaveData", ex);
                function.Alert("保存失败！");
                return false;
            }
        }

        public bool DeleteData()
        {
            Table table = new Table(function.GetPara("OperateTable"));
            // Keeps only digits and commas and trims outer commas: "5, 7x" becomes "5,7"; nothing
            // left means no delete.
            string s_ids = Regex.Replace(function.GetPara("itemid"), "[^0-9,]", "").Trim(',');
            if (s_ids == "")
            {
                return false;
            }
            ExecuteSQL("delete from " + table.Name + " where " + table.IdField.Name + " in (" + s_ids + ")");
            return true;
        }
    }

    public class TempLog
    {
        private string s_name;

        /// <summary>
        /// A new logger per call; the name only tags each entry.
        /// </summary>
        public static TempLog GetLogger(string s_name)
        {
            TempLog log = new TempLog();
            log.s_name = s_name;
            return log;
        }

        public void WriteLog(string s_text)
        {
            string s_time = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
            try
            {
                // Uses its own connection rather than GetCommand, so a logging failure cannot loop
                // back into LogError; every exception here is swallowed, and the file line is
                // written before the database insert.
                string s_dir = function.MapPath("/data/log/");
                Directory.CreateDirectory(s_dir);
                File.AppendAllText(s_dir + DateTime.Now.ToString("yyyy-MM-dd") + ".log", s_time + " " + s_name + " " + s_text + "\r\n", Encoding.UTF8);
                using (OleDbConnection conn = new OleDbConnection(DataSet.ConnectionString))
                {
                    conn.Open();
                    OleDbCommand cmd = new OleDbCommand("insert into Sys_Error (E_Time,E_Source,E_Content) values (?,?,?)", conn);
                    cmd.Parameters.AddWithValue("?", s_time);
                    cmd.Parameters.AddWithValue("?", s_name);
                    cmd.Parameters.AddWithValue("?", s_text);
                    cmd.ExecuteNonQuery();
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
