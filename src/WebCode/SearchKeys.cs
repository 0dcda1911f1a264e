/*
 * Loads keyword tables into case-insensitive maps from a two-column query; each subclass names its
 * query, whether the second column is a comma list, and whether key and values form one group.
 * Each subclass has one shared instance that loads on first Get or Keys; Initialize reloads it.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace WebCode
{
    public class SearchKeyTable<T> where T : new()
    {
        private static T instance = new T();
        private string s_sql;
        private bool b_split, b_group;
        private Dictionary<string, List<string>> o_data;

        protected SearchKeyTable(string s_sql, bool b_split, bool b_group)
        {
            this.s_sql = s_sql;
            this.b_split = b_split;
            this.b_group = b_group;
        }

        public static T GetInstance()
        {
            return instance;
        }

        public void Initialize()
        {
            Dictionary<string, List<string>> o_new = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            OleDbDataReader dr = DataSet.GetInstance().GetDataReader(s_sql);
            while (dr.Read())
            {
                string s_key = dr.GetString(0).Trim();
                // Splitting accepts both ',' and the full-width '，'; blank pieces are dropped.
                List<string> o_values = new List<string>(b_split ? dr.GetString(1).Split(',', '，') : new[] { dr.GetString(1) });
                o_values = o_values.ConvertAll(s => s.Trim()).FindAll(s => s != "");
                if (b_group) o_values.Add(s_key);
                // In group mode every member maps to the whole group: "car" with "auto，vehicle"
                // makes car, auto and vehicle each map to [auto, vehicle, car]; otherwise only the
                // key maps to its values.
                foreach (string s_name in b_group ? o_values.ToArray() : new[] { s_key })
                {
                    if (s_name == "") continue;
                    if (!o_new.ContainsKey(s_name)) o_new[s_name] = new List<string>();
                    // Rows sharing a name merge, skipping values already stored for it.
                    o_new[s_name].AddRange(o_values.FindAll(s => !o_new[s_name].Contains(s)));
                }
            }
            dr.Close();
            // The new map replaces the old in one assignment, so readers see one or the other
            // whole.
            o_data = o_new;
        }

        public List<string> Get(string s_key)
        {
            if (o_data == null) Initialize();
            List<string> o_list;
            // Returns a copy, empty for unknown keys; the key is trimmed and null counts as empty.
            return o_data.TryGetValue((s_key ?? "").Trim(), out o_list) ? new List<string>(o_list) : new List<string>();
        }

        public List<string> Keys()
        {
            if (o_data == null) Initialize();
            return new List<string>(o_data.Keys);
        }
    }

    public class ErrorKeys : SearchKeyTable<ErrorKeys>
    {
        /// <summary>
        /// Each error name maps to a list holding only itself.
        /// </summary>
        public ErrorKeys() : base("select E_Name,E_Name from Sys_ErrorKeys", false, false) { }
    }

    public class SysThesaurus : SearchKeyTable<SysThesaurus>
    {
        public SysThesaurus() : base("select T_Name,T_Words from Sys_Thesaurus", true, true) { }
    }

    public class SysRelationKeys : SearchKeyTable<SysRelationKeys>
    {
        public SysRelationKeys() : base("select R_Key,R_Keys from Sys_RelationKeys", true, false) { }
    }

    public class SysSearchInfo : SearchKeyTable<SysSearchInfo>
    {
        public SysSearchInfo() : base("select S_Key,S_Content from Sys_SearchInfo", false, false) { }
    }
}
