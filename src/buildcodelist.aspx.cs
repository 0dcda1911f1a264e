/*
 * Code-behind for the code list admin page; Page_Load is empty, so no server-side steps are added
 * here.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;





using System.Data.OleDb;
using WebCode;
public partial class admin_manage_buildcodelist : WebCode.adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }
}
