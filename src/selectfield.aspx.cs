/*
 * GetFieldList renders one checkbox and label per field with non-zero F_Type of the table given by
 * "tid". The list can be narrowed by optional include and exclude lists of F_ID values.
 */
using System;
public partial class admin_manage_selectfield : WebCode.adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
    protected string GetFieldList(string s_in, string s_notin)
    {
        string s_where = "";
        if (!string.IsNullOrEmpty(s_in))
        {
            s_where = " and F_ID in (" + GetSafeIdList(s_in) + ")";
        }
        if (!string.IsNullOrEmpty(s_notin))
        {
            s_where += " and F_ID not in (" + GetSafeIdList(s_notin) + ")";
        }
        string s_result = ds.GetDataString("select F_ID,F_Description from Sys_Field where F_Type<>0 and F_TID=" + WebCode.function.GetNumber(Para("tid")) + "  " + s_where,
            "<input type='checkbox' id=\"box_@F_ID@\" onclick=\"checkRowToggle('@F_ID@')\" /><span id='ahr@F_ID@'>@F_Description@</span><br />");
        return s_result;
    }
    /// <summary>
    /// Each entry is trimmed and passed through GetNumber before joining, so the IN list contains
    /// integers only.
    /// </summary>
    private static string GetSafeIdList(string s_list)
    {
        string[] arr = s_list.Split(',');
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i] = WebCode.function.GetNumber(arr[i].Trim()).ToString();
        }
        return string.Join(",", arr);
    }
}
