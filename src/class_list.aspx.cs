/*
 * Runs bulk class operations chosen by "formdo": delete, move under a new parent, copy as new rows
 * under a parent, or a batch field update. Any non-empty formdo ends the response. GetInheritClass
 * returns a parent's type and template as a query-string fragment.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using WebCode;

public partial class admin_class_classlist : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(Para("formdo")))
        {
            switch (Para("formdo"))
            {
                case "list":
                    DeleteClass();
                    break;
                case "move":
                    // itemid is cut down to digits and commas before the IN list; for example
                    // "3,5;x" becomes "3,5".
                    ds.ExecuteSQL("update User_class set C_ParentID=" + function.GetNumber(Para("para")) + " where c_id in (" + Regex.Replace(Para("itemid"), "[^0-9,]", "") + ")");
                    function.RunScript("top.o_parentFrame.RefreshClass('" + function.GetNumber(Para("para")) + "');");
                    break;
                case "copy":
                    string[] s_ids = Para("itemid").Split(',');
                    for (int i = 0; i < s_ids.Length; i++)
                    {
                        // Add inserts a new row from the loaded values, so the original class
                        // stays where it was.
                        WebCode.Table t = new WebCode.Table("User_class", s_ids[i]);
                        t["C_ParentID"] = Para("para");
                        t.Add();
                    }
                    // Tells the parent frame to refresh the target parent's class list.
                    function.RunScript("top.o_parentFrame.RefreshClass('" + function.GetNumber(Para("para")) + "');");
                    break;
                case "batch":
                    ds.UpdateData("user_class", Para("para"), Regex.Replace(function.GetPara("itemid"), "[^0-9,]", ""));
                    ScriptLocationReload();
                    break;
            }
            Response.End();
        }
    }
    protected string GetInheritClass()
    {
        // Output looks like "type=1&template=5".
        return ds.GetDataString("select c_type,C_CTemplate from User_Class where C_ID=" + function.GetNumber(Para("pid")), "type=@c_type@&template=@C_CTemplate@");
    }
}
