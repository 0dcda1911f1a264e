/*
 * Admin fast-tip list page. A list post is either handed to /admin/formdo.aspx or, when remove is
 * set, marks the chosen Sys_FastResult rows as deleted. Both paths then re-initialize the shared
 * SysFastResult instance and end the response.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class admin_search_fasttiplist : WebCode.adminBase
{
    protected common_pageContent PageContent;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "list")
        {
            if (Para("remove") == "")
            {
                Server.Execute("/admin/formdo.aspx", true);
            }
            else
            {
                // Each comma-separated itemid is trimmed and passed through GetNumber, so only
                // numeric text reaches the IN list; a missing itemid is treated as empty.
                string s_ids = string.Join(",", (Para("itemid") ?? "").Split(',').Select(s => WebCode.function.GetNumber(s.Trim()).ToString()));
                ds.ExecuteSQL(" update Sys_FastResult set F_Deleted=1 where F_ID in (" + s_ids + ") ");
                ScriptLocationReload();
            }
            // Runs after either branch, before the response ends.
            WebCode.SysFastResult.GetInstance().Initialize();
            Response.End();
        }
    }
}
