/*
 * Admin favourites list page whose GetWhere builds the list filter from the optional class
 * parameter.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class admin_search_favouritelist : WebCode.adminBase
{
    protected common_pageContent PageContent;
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }

    protected string GetWhere()
    {
        // " 1=1 " lets clauses be appended with " and "; class=4 gives " 1=1  and F_Class=4", and
        // no class gives all rows.
        string s_where = " 1=1 ";
        if (!string.IsNullOrEmpty(Para("class")))
        {
            s_where = s_where + " and F_Class=" + WebCode.function.GetNumber(Para("class"));
        }

        return s_where;
    }
}
