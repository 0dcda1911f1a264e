/*
 * Admin list page code-behind whose Page_Load does nothing; only the PageContent control field is
 * declared.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class admin_ordinary_asklist : WebCode.adminBase
{
    protected common_pageContent PageContent;
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
}
