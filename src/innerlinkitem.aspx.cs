/*
 * When an inner-link item is posted, HaveLink is called first unless chklink is "replace". AddLink
 * is then called with false, the shared form handler saves the form, and SysInnerLink is
 * reinitialized before the response ends.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebCode;

public partial class admin_ordinary_innerlinkitem : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            
            if (Para("chklink") != "replace")
            {
                HaveLink(Para("OperateTable_ID"), Para("I_Name"), Para("I_URL"), Para("I_Title"));
            }
            AddLink(Para("OperateTable_ID"), Para("I_Name"), Para("I_URL"), Para("I_Title"), false);
            Server.Execute("/admin/formdo.aspx", true);
            WebCode.SysInnerLink.GetInstance().Initialize();
            Response.End();
        }
    }
}
