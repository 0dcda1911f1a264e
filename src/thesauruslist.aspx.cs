/*
 * Admin thesaurus list page: a list post goes through /admin/formdo.aspx, then SysThesaurus is
 * re-initialized and the response ends before page output.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class admin_search_thesauruslist : WebCode.adminBase
{
    protected common_pageContent PageContent;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "list")
        {
            Server.Execute("/admin/formdo.aspx", true);
            WebCode.SysThesaurus.GetInstance().Initialize();
            Response.End();
        }
    }
}
