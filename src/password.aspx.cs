/*
 * When the item form is posted, this calls UpdateAdmin with 0, where the admin item page passes 1,
 * and ends the response.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebCode;

public partial class admin_ordinary_password : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            SysAdmin sa = new SysAdmin();
            sa.UpdateAdmin(0);
            Response.End();
        }
    }
}
