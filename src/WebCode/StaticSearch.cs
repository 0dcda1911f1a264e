/*
 * Caches, per search key, the hand-picked results configured in Sys_CustomRusult. Each listed
 * content row is loaded into the six-field shape that SearchManager renders. All cache access
 * happens under a lock on the dictionary.
 */
using System.Collections.Generic;
using System.Data.OleDb;
using System.Text.RegularExpressions;

namespace WebCode
{
    public class StaticSearch
    {
        private static StaticSearch instance = new StaticSearch();
        private Dictionary<string, List<string[]>> o_cache = new Dictionary<string, List<string[]>>();

        public static StaticSearch GetInstance()
        {
            return instance;
        }

        public void Clear()
        {
            lock (o_cache) o_cache.Clear();
        }

        public List<string[]> GetResult(string s_key)
        {
            lock (o_cache)
            {
                List<string[]> o_list;
                if (o_cache.TryGetValue(s_key, out o_list)) return o_list;
                // Once more than 1000 keys are cached, the whole cache is dropped instead of
                // trimmed.
                if (o_cache.Count > 1000) o_cache.Clear();
                // The list is cached first, then filled and returned, so every caller for this key
                // gets the same list object.
                o_list = o_cache[s_key] = new List<string[]>();
                DataSet ds = DataSet.GetInstance();
                string s_ids = string.Join(",", ds.GetDataList("select C_IDList from Sys_CustomRusult where C_Key=?", "@C_IDList@", s_key));
                // Only ids written as "2_" plus digits at a word boundary are used, and they load
                // in the order listed; e.g. "2_15,2_7" loads content 15, then 7.
                foreach (Match m in Regex.Matches(s_ids, @"\b2_(\d+)"))
                {
                    OleDbDataReader dr = ds.GetDataReader("select c.C_ID,c.C_Title,c.C_Url,c.C_Summary,c.C_Update,u.C_Name,c.C_Content from User_Content c left join User_Class u on c.C_CID=u.C_ID where c.C_ID=?", int.Parse(m.Groups[1].Value));
                    // An empty summary falls back to the content with HTML stripped; the content
                    // column is read only for that case.
                    if (dr.Read()) o_list.Add(new[] { dr.GetString(0), dr.GetString(1), dr.GetString(2), dr.GetString(3) == "" ? function.NoHTML(dr.GetString(6)) : dr.GetString(3), dr.GetString(4), dr.GetString(5) });
                    dr.Close();
                }
                return o_list;
            }
        }
    }
}
