/*
 * Gives the page markup the signed-in admin's id from session and the text of the extend-service
 * include file.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebCode;

public partial class admin_admin_left : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
    protected int GetAdminId()
    {
        // Requires the "AdminData" session entry that a successful login stores.
        AdminInfo ai = (AdminInfo)Session["AdminData"];
        return ai.Id;
    }
    protected string GetExtendService()
    {
        return function.ReadPathText(Server.MapPath("/template/extendservice.inc"));
    }
}
