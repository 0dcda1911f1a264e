/*
 * Admin page whose Page_Load switches on the do parameter, but the start and continue cases both
 * do nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class admin_public_startext : WebCode.adminBase
{
    protected System.Web.UI.HtmlControls.HtmlForm form1;
    protected void Page_Load(object sender, EventArgs e)
    {
        switch (Para("do"))
        { 
            case "start":
                break;
            case "continue":
                break;
        }


    }
}
