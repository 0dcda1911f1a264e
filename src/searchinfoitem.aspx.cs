/*
 * Admin search-info item page: a post is saved through /admin/formdo.aspx and SysSearchInfo is
 * re-initialized, and GetTitle supplies content titles to the markup.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class admin_search_searchinfoitem : WebCode.adminBase
{
    protected common_formitem Formitem;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            Server.Execute("/admin/formdo.aspx", true);
            WebCode.SysSearchInfo.GetInstance().Initialize();
            Response.End();
        }
    }
    protected string GetTitle(string s_cid)
    { 
       // GetNumber keeps the id numeric. The title fills the @c_title@ token of a link template
       // with an empty href.
       return ds.GetDataString("select c_id,c_title from user_content where c_id="+WebCode.function.GetNumber(s_cid),"<a href='' target='_blank'>@c_title@</a>");
    }
}
