/*
 * Redirect editor. On an item post it runs /admin/formdo.aspx within the same request with the
 * form kept, then calls URLRewriter's Initialize and ends the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebCode;

public partial class admin_manage_redirectitem : WebCode.adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            Server.Execute("/admin/formdo.aspx", true);
            URLRewriter.GetInstance().Initialize();
            Response.End();
        }
    }
}
