/*
 * Supplies search-box suggestions from Sys_FastResult. Initialize loads the non-deleted keys, each
 * with a spelling code and a count. GetDOM returns up to ten links whose key or code starts with
 * the typed text, and it loads the list itself if Initialize has not run. Rows without a stored
 * code get one from GetSpell.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Text;
using System.Web;

namespace WebCode
{
    public class SysFastResult
    {
        private static SysFastResult instance = new SysFastResult();
        /// <summary>
        /// Twenty-four ascending bounds pair with the 23 letters below: letter i covers codes from
        /// o_bounds[i] up to, but not including, o_bounds[i+1].
        /// </summary>
        private static readonly int[] o_bounds = { 45217, 45253, 45761, 46318, 46826, 47010, 47297, 47614, 48119, 49062, 49324, 49896, 50371, 50614, 50622, 50906, 51387, 51446, 52218, 52698, 52980, 53689, 54481, 55290 };
        private const string s_letters = "abcdefghjklmnopqrstwxyz";
        private List<string[]> o_keys;

        public static SysFastResult GetInstance()
        {
            return instance;
        }

        public void Initialize()
        {
            List<string[]> o_list = new List<string[]>();
            OleDbDataReader dr = DataSet.GetInstance().GetDataReader("select F_Key,F_Spell,F_Count from Sys_FastResult where F_Deleted=0 order by F_Order,F_Count desc");
            while (dr.Read()) o_list.Add(new[] { dr.GetString(0), dr.GetString(1) == "" ? GetSpell(dr.GetString(0)) : dr.GetString(1), dr.GetString(2) });
            dr.Close();
            o_keys = o_list;
        }

        public string GetDOM(string s_key)
        {
            s_key = (s_key ?? "").Trim();
            if (s_key == "") return "";
            if (o_keys == null) Initialize();
            StringBuilder sb = new StringBuilder();
            int i_count = 0;
            foreach (string[] o_key in o_keys)
            {
                // Case-insensitive prefix match against either the key or its code, in loaded
                // order (F_Order, then highest count first).
                if (!o_key[0].StartsWith(s_key, StringComparison.OrdinalIgnoreCase) && !o_key[1].StartsWith(s_key, StringComparison.OrdinalIgnoreCase)) continue;
                sb.Append("<li><a href=\"/search.aspx?tp=5&wd=" + HttpUtility.UrlEncode(o_key[0]) + "\">" + HttpUtility.HtmlEncode(o_key[0]) + "</a><span>" + o_key[2] + "</span></li>");
                if (++i_count == 10) break;
            }
            // No match gives an empty string instead of an empty list.
            return i_count == 0 ? "" : "<ul>" + sb + "</ul>";
        }

        public string GetSpell(string s_in)
        {
            StringBuilder sb = new StringBuilder();
            Encoding o_gb = Encoding.GetEncoding("GB2312");
            foreach (char c in s_in ?? "")
            {
                if (c < 128)
                {
                    // ASCII letters and digits are kept as they are; other ASCII characters are
                    // dropped.
                    if (char.IsLetterOrDigit(c)) sb.Append(c);
                    continue;
                }
                byte[] o_bytes = o_gb.GetBytes(c.ToString());
                // The two GB2312 bytes form one code, high byte times 256 plus low byte. A
                // character that doesn't encode to exactly two bytes gets 0, which lies below
                // every bound and adds nothing.
                int i_code = o_bytes.Length == 2 ? o_bytes[0] * 256 + o_bytes[1] : 0;
                for (int i = 0; i < s_letters.Length; i++)
                {
                    // Codes below the first bound, or at or above the last bound, add no letter.
                    if (i_code >= o_bounds[i] && i_code < o_bounds[i + 1]) sb.Append(s_letters[i]);
                }
            }
            return sb.ToString();
        }
    }
}
