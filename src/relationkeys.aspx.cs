/*
 * Admin relation-keys item page: a posted item is saved through /admin/formdo.aspx, then the
 * shared SysRelationKeys instance is re-initialized and the response ends.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class admin_search_relationkeys : WebCode.adminBase
{
    protected common_formitem Formitem;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            Server.Execute("/admin/formdo.aspx", true);
            WebCode.SysRelationKeys.GetInstance().Initialize();
            Response.End();
        }
    }
}
