/*
 * A posted list form goes to the shared form handler. TemplateModify(1, id, type, "") is then
 * applied to each comma-separated item id before the response ends. Otherwise a "type" parameter
 * limits the listing.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Web.Caching;
using WebCode;

public partial class admin_manage_templetlist : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "list")
        {
            Server.Execute("/admin/formdo.aspx", true);
            contentPT cpt = new contentPT();
            string s_itemid = Para("itemid");

            string[] arr = s_itemid.Split(',');
            for (int i = 0; i < arr.Length; i++)
            {

                cpt.TemplateModify(1, arr[i], Para("type"), "");
            }
            Response.End();
        }
        string s_type = Para("type");
        if (!string.IsNullOrEmpty(s_type))
        {
            int i_type = function.GetNumber(s_type);
            // A type of 2 gives "T_Type in (2,12)", which matches both the type and the same
            // number with a 1 in front of it.
            PageContent.Where = " T_Type in (" + i_type + ",1" + i_type + ")";
        }
    }
}
