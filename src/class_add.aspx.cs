/*
 * Code-behind with an empty Page_Load, based on Base rather than adminBase.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebCode;

public partial class admin_class_add : Base
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
}
