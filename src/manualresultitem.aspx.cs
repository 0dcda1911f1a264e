/*
 * Admin editor for a custom search-result row in Sys_CustomRusult. A posted item is saved through
 * /admin/formdo.aspx, then the StaticSearch instance is cleared. Otherwise Page_Load loads the row
 * named by id, or an empty table, into the inherited table field. GetIDList then reads that row's
 * C_IDList, groups its entries by source table, fetches display names with one query per table,
 * and returns an encoded string in the original entry order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Text;

public partial class admin_search_manualresultitem : WebCode.adminBase
{
    protected common_formitem Formitem;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            Server.Execute("/admin/formdo.aspx", true);
            WebCode.StaticSearch.GetInstance().Clear();
            Response.End();
        }
        else
        {
            string s_id = WebCode.function.GetPara("id");
            if (s_id != "")
            {
                table = new WebCode.Table("Sys_CustomRusult", s_id);
            }
            else
            {
                table = new WebCode.Table("Sys_CustomRusult");
            }
        }
    }

    /// <summary>
    /// Entries look like "12_345#0" (table 12, row 345, type 0). For "12_345#0,12_7#1" it returns
    /// "12_345#0,&lt;label&gt; name|12_7#1,&lt;label&gt; name|", with the label chosen by type. It
    /// returns an empty string when table is null or C_IDList is empty.
    /// </summary>
    protected string GetIDList()
    {
        if (table == null)
        {
            return "";
        }
        string s_idlist = table["C_IDList"];
        if (s_idlist == "")
        { 
            return "";
        }
        StringBuilder sb = new StringBuilder();
        // dic_data groups row ids by table number, dic_name maps "table_row" keys to names, and
        // lst_item keeps entries in their original order.
        Dictionary<string, CustomData> dic_data = new Dictionary<string, CustomData>();
        Dictionary<string, string> dic_name = new Dictionary<string, string>();
        List<CustomTemp> lst_item = new List<CustomTemp>();
        foreach (string s_item in s_idlist.Split(','))
        {
            Match m = Regex.Match(s_item, @"(?<table>\d+)_(?<id>\d+)#(?<type>\d+)");
            string s_table = m.Groups["table"].Value;
            string s_rowid = m.Groups["id"].Value;
            CustomTemp ct = new CustomTemp();
            CustomData cd = null;
            ct.s_id = s_table + "_" + s_rowid;
            ct.i_type = WebCode.function.GetNumber(m.Groups["type"]);
            lst_item.Add(ct);
            if (dic_data.ContainsKey(s_table))
            {
                cd = dic_data[s_table];
            }
            else
            {
                cd = new CustomData();
                cd.TableID = s_table;
                dic_data.Add(s_table, cd);
                // Seeding with "0" gives the IN list a first value before ids are appended; table
                // 12 with rows 345 and 7 ends as "0,345,7".
                cd.IdList = "0";
            
            }
            cd.IdList += "," + s_rowid;
        }
        foreach (KeyValuePair<string, CustomData> kvp in dic_data)
        {
            WebCode.Table t = new WebCode.Table(WebCode.function.GetNumber(kvp.Value.TableID));
            // One query per distinct table, using the id and name fields that WebCode.Table
            // reports for that table number.
            System.Data.OleDb.OleDbDataReader odr = ds.GetDataReader(" select "+t.IdField.Name+","+t.NameField.Name+" from "+t.Name+" where "+t.IdField.Name+" in ("+kvp.Value.IdList+")");
            while (odr.Read())
            {
                string s_name = odr.GetValue(1).ToString();
                // Pipe and comma delimit the returned string, so both are turned into spaces
                // inside names.
                s_name = s_name.Replace("|", " ");
                s_name = s_name.Replace(",", " ");
                // Dictionary.Add throws if the same table-row key is read twice.
                dic_name.Add(kvp.Value.TableID + "_" + odr.GetValue(0).ToString(), s_name);
            }
            odr.Close();
        }


        // Walks the entries in their original order; entries whose row returned no name are left
        // out.
        for (int i = 0; i < lst_item.Count; i++)
        {
            CustomTemp ct = lst_item[i];
            string s_value = "";
            if (dic_name.ContainsKey(ct.s_id))
            {
                // Type 0 gets the first label and any other type gets the second.
                s_value = ct.s_id + "#" + ct.i_type + "," + (ct.i_type == 0 ? "资讯" : "产品") + " " + dic_name[ct.s_id] + "|";
                sb.Append(s_value);
            }
        }

        return sb.ToString();
    }
}

/// <summary>
/// Per source table number, the comma list of row ids to query.
/// </summary>
class CustomData
{ 
    public string TableID;
    public string IdList;
}
/// <summary>
/// One parsed C_IDList entry: its "table_row" key and numeric type.
/// </summary>
class CustomTemp 
{
    public string s_id;
    public int i_type;
}
