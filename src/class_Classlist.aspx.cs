using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebCode;

public partial class admin_getcontent_class : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected string GetClass()
    {
        // Lists the child classes of "pid" in order. Each links back to this page with its own id
        // as the new pid, carrying tp and nid through the drill-down.
        return ds.GetDataString("select C_Name,C_ID from user_Class where C_ParentID=" + function.GetNumber(Para("pid")) + " order by c_order asc "
            , " <nobr><a href='class.aspx?pid=@c_id@&tp=" + Server.UrlEncode(Para("tp")) + "&nid=" + Server.UrlEncode(Para("nid")) + "'>@C_Name@</a></nobr> ");
    }
}
