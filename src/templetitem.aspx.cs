/*
 * Template editor. An item post saves the form, passes the saved type and path to
 * contentPT.TemplateModify, and returns to the previous page. GetField lists the Sys_Field id and
 * description pairs for a comma-separated id list.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebCode;
public partial class admin_manage_templetitem : WebCode.adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        string id = function.GetPara("id");
        if (Para("formdo") == "item")
        {
            Dictionary<string, string> tab = ds.FormToData();
            // When the form has no t_disabled field, it is saved as "0".
            if (!tab.ContainsKey("t_disabled")) tab["t_disabled"] = "0";
            if (ds.SaveData(tab))
            {
                contentPT cpt = new contentPT();
                // Runs only after a successful save, with the id query value and the saved type
                // and path.
                cpt.TemplateModify(0, id, tab["t_type"], tab["t_path"]);
                ScriptReturnPage();
            }
        }
    }
    protected string GetField(string s_idlist)
    {
        // An empty id list returns "" without querying.
        if (string.IsNullOrEmpty(s_idlist))
        {
            return "";
        }
        // Returns "F_ID,F_Description|" for each field.
        return ds.GetDataString("select F_ID,F_Description from Sys_Field where F_ID in (" + GetIdList(s_idlist) + ")", "@F_ID@,@F_Description@|");
    }
    private static string GetIdList(string s_lst)
    {
        // Keeps non-blank entries, passes each through function.GetNumber and rejoins them; for
        // example, "2, 9,," gives "2,9".
        List<string> ids = new List<string>();
        foreach (string id in (s_lst ?? "").Split(",".ToCharArray()))
        {
            if (id.Trim().Length > 0)
            {
                ids.Add(function.GetNumber(id.Trim()).ToString());
            }
        }
        return string.Join(",", ids.ToArray());
    }
}
