/*
 * Duplicate-content list page. A formdo=list post calls DeleteClass, and each row's @CName@ is
 * replaced with the linked class path built from that row's c_cid.
 */
using System;
using System.Data;
using WebCode;


public partial class admin_class_repeat : WebCode.adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Attached on every load, before the delete check.
        PageContent.RowContent += new PageContent._RowContent(RowContent);
        if (Para("formdo") == "list")
        {
            DeleteClass();
        }

    }
    /// <summary>
    /// 路径
    /// </summary>
    /// <param name="o_row"></param>
    /// <param name="s_in"></param>
    /// <returns></returns>
    protected static string RowContent(DataRow o_row, string s_in)
    {
        string text = s_in;
        // Each ancestor in the path links back to the class listing with its id and layer.
        string cpath = UserClass.GetInstance().GetPathString(o_row["c_cid"].ToString(), "<a href=\"/admin/class/default.aspx?pid=@id@&layer=@layer@\" target=\"main\">@name@</a>");
        text = text.Replace("@CName@", cpath);
        return text;
    }

}
