/*
 * GetIDList looks up content titles for a list of ids and returns them as "id,title|" pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebCode;
using System.Text;
using System.Data.OleDb;

public partial class admin_ordinary_upateitem : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    public string GetIDList(string s_idlist)
    {
        StringBuilder sb = new StringBuilder();
        Dictionary<string, string> dic = new Dictionary<string, string>();
        // An empty or null list returns "" without touching the database.
        if (string.IsNullOrEmpty(s_idlist))
        {
            return "";
        }
        string[] arr = s_idlist.Split(',');
        for (int i = 0; i < arr.Length; i++)
        {
            // Every id goes through GetNumber before joining, so the IN clause contains numbers
            // only.
            arr[i] = function.GetNumber(arr[i].Trim()).ToString();
        }
        s_idlist = string.Join(",", arr);
        OleDbDataReader reader = ds.GetDataReader(" select C_Title,C_ID from User_Content where C_ID in (" + s_idlist + ") ");
        while (reader.Read())
        {
            // Ids 3 and 8 give "3,A|8,B|", ending with a "|", in whatever order the database
            // returns the rows.
            sb.Append(reader.GetInt32(1) + "," + reader.GetString(0) + "|");
        }
        reader.Close();
        return sb.ToString();
    }
}
