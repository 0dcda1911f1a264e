/*
 * When the list form is posted, this runs the shared form handler and then reinitializes the URL
 * rewriter so its changes take effect, then ends the response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebCode;

public partial class admin_manage_301redirect : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "list")
        {
            Server.Execute("/admin/formdo.aspx", true);
            
            WebCode.URLRewriter.GetInstance().Initialize();
            Response.End();
        }
    }
}
