/*
 * Content search page. A formdo=list post deletes the ticked items one by one and then reloads the
 * page. Each result row gets its class path, as a chain of links, in place of @CName@.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebCode;
using System.Data.OleDb;

public partial class admin_class_search : WebCode.adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        PageContent.RowContent += new PageContent._RowContent(RowContent);
        if (Para("formdo") == "list")
        {
            //列表删除
            UserContent uc = UserContent.GetInstance();
            string[] StrArray;
            // itemid arrives as a comma-separated list of the ticked ids.
            StrArray = function.GetPara("itemid").Split(",".ToCharArray());
            for (int i = 0; i < StrArray.Length; i++)
            {
                // An empty entry ends the loop with break instead of skipping it. For example,
                // "3,,5" deletes only 3, while a trailing comma as in "3,5," still deletes both.
                if (string.IsNullOrEmpty(StrArray[i]))
                {
                    break;
                }
                uc.DeleteContent(function.GetNumber(StrArray[i]));
            }
            // The reload runs only after every delete in the loop has been issued.
            ScriptLocationReload();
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
        // This path starts from c_cid, the content item's own class, whereas the class list page
        // starts from C_ParentID.
        string cpath = UserClass.GetInstance().GetPathString(o_row["c_cid"].ToString(), "<a href=\"/admin/class/default.aspx?pid=@id@&layer=@layer@\" target=\"main\">@name@</a>");
        text = text.Replace("@CName@", cpath);
        return text;
    }
}
