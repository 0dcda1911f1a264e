/*
 * When an item form is posted, this passes it to the shared form handler and then reinitializes
 * the URL rewriter so the saved rule is used, then ends the response.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebCode;
public partial class admin_manage_urlrewriteitem : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            Server.Execute("/admin/formdo.aspx", true);
            
            WebCode.URLRewriter.GetInstance().Initialize();
            Response.End();
        }
    }
}
