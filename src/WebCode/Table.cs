/*
 * Gives a dictionary-style view of one database row, with column metadata read from the table
 * schema. Column lists are cached per table name in a static, locked dictionary, and the first
 * column serves as the id. Values are held as strings, set through the indexer and written back by
 * Add or Update. Those methods send only the columns that were loaded or assigned, converting
 * integer columns to numbers.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;

namespace WebCode
{
    public class Table
    {
        public class Field
        {
            public string Name;
            public bool IsNumber;
        }

        private static Dictionary<string, List<Field>> dic_fields = new Dictionary<string, List<Field>>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// The position in this array is the number accepted by Table(int).
        /// </summary>
        private static readonly string[] arr_tables = { "", "User_Class", "User_Content" };
        private Dictionary<string, string> dic_row = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private List<Field> lst_fields;
        public string Name;

        public Table(string s_name)
        {
            Name = s_name;
            lock (dic_fields)
            {
                if (!dic_fields.TryGetValue(s_name, out lst_fields))
                {
                    lst_fields = new List<Field>();
                    // Column name and declared type come from the second and third fields of each
                    // schema row. Only a declared type of "integer", in any case, marks a numeric
                    // column.
                    OleDbDataReader dr = DataSet.GetInstance().GetDataReader("pragma table_info(" + s_name + ")");
                    while (dr.Read())
                    {
                        Field f = new Field();
                        f.Name = dr.GetString(1);
                        f.IsNumber = dr.GetString(2).ToLower() == "integer";
                        lst_fields.Add(f);
                    }
                    dr.Close();
                    // No columns means the table does not exist. The exception is thrown before
                    // anything is cached for that name.
                    if (lst_fields.Count == 0)
                    {
                        throw new ArgumentException("数据表“" + s_name + "”不存在");
                    }
                    dic_fields[s_name] = lst_fields;
                }
            }
        }

        public Table(int i_table) : this(arr_tables[i_table])
        {
        }

        public Table(string s_name, string s_id) : this(s_name)
        {
            Load(s_id);
        }

        private void Load(string s_id)
        {
            // The id is converted with function.GetNumber. With no matching row, no values are set
            // and the indexer returns empty strings.
            OleDbDataReader dr = DataSet.GetInstance().GetDataReader("select * from " + Name + " where " + IdField.Name + "=?", function.GetNumber(s_id));
            if (dr.Read())
            {
                for (int i = 0; i < dr.FieldCount; i++)
                {
                    dic_row[dr.GetName(i)] = dr.GetString(i);
                }
            }
            dr.Close();
        }

        public Field IdField
        {
            // The first column in the schema is used as the id.
            get { return lst_fields[0]; }
        }

        public Field NameField
        {
            // Prefers a column ending in _Title, then one ending in _Name, and falls back to the
            // id column.
            get { return lst_fields.Find(f => f.Name.EndsWith("_Title", StringComparison.OrdinalIgnoreCase)) ?? lst_fields.Find(f => f.Name.EndsWith("_Name", StringComparison.OrdinalIgnoreCase)) ?? IdField; }
        }

        public string this[string s_name]
        {
            get
            {
                string s_value;
                // Unknown or unloaded columns read as empty; assigning null stores an empty
                // string.
                return dic_row.TryGetValue(s_name, out s_value) ? s_value : "";
            }
            set { dic_row[s_name] = value ?? ""; }
        }

        public List<string> GetFields()
        {
            return lst_fields.ConvertAll(f => f.Name);
        }

        public bool isField(string s_name)
        {
            return lst_fields.Exists(f => string.Equals(f.Name, s_name, StringComparison.OrdinalIgnoreCase));
        }

        private List<Field> SetFields(List<object> values)
        {
            // Only columns present in the row dictionary are sent, so untouched columns keep their
            // stored or default values. The id column is left out here and handled by the caller.
            List<Field> fields = lst_fields.FindAll(f => f != IdField && dic_row.ContainsKey(f.Name));
            foreach (Field f in fields)
            {
                values.Add(f.IsNumber ? (object)function.GetNumber(this[f.Name]) : this[f.Name]);
            }
            return fields;
        }

        public void Add()
        {
            List<object> values = new List<object>();
            List<string> names = SetFields(values).ConvertAll(f => f.Name);
            string s_sql = "insert into " + Name + " (" + string.Join(",", names.ToArray()) + ") values (" + string.Join(",", names.ConvertAll(n => "?").ToArray()) + ")";
            // With nothing to write, the row is inserted with default values.
            if (names.Count == 0)
            {
                s_sql = "insert into " + Name + " default values";
            }
            using (OleDbConnection conn = DataSet.GetInstance().GetConnetion())
            {
                OleDbCommand cmd = new OleDbCommand(s_sql, conn);
                foreach (object o_value in values)
                {
                    cmd.Parameters.AddWithValue("?", o_value);
                }
                cmd.ExecuteNonQuery();
                // The new id is read on the same connection and stored in this object, so a later
                // AddOrUpdate takes the update branch.
                this[IdField.Name] = new OleDbCommand("select last_insert_rowid()", conn).ExecuteScalar().ToString();
            }
        }

        public void Update()
        {
            List<object> values = new List<object>();
            List<string> names = SetFields(values).ConvertAll(f => f.Name + "=?");
            // The id value goes last to match the trailing where placeholder, since parameters are
            // positional.
            values.Add(function.GetNumber(this[IdField.Name]));
            DataSet.GetInstance().ExecuteSQL("update " + Name + " set " + string.Join(",", names.ToArray()) + " where " + IdField.Name + "=?", values.ToArray());
        }

        public void AddOrUpdate()
        {
            // An id that converts to a positive number means an existing row; any other id inserts
            // a new row.
            if (function.GetNumber(this[IdField.Name]) > 0)
            {
                Update();
            }
            else
            {
                Add();
            }
        }

        /// 最大编号，并载入该行
        public string MaxId()
        {
            string s_id = DataSet.GetInstance().GetDataString("select max(" + IdField.Name + ") as id from " + Name, "@id@");
            Load(s_id);
            return s_id;
        }
    }
}
