/*
 * GetSearchWhere builds a SQL WHERE clause for the admin log list from the request filters. These
 * filters are content text, log type, date range and admin id.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebCode;
using System.Data.OleDb;

public partial class admin_manage_adminloglist : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected string GetSearchWhere()
    {
       System.Text.StringBuilder sb=new System.Text.StringBuilder() ;
        // "1=1" lets every optional filter that follows begin with " and ", whichever of them
        // apply.
        sb.Append(" 1=1 ");
        if (Para("content") != "")
        {
            sb.Append(" and L_Content like  '%" + function.GetSafeString(Para("content").Trim()) + "%'");
        }

        // A type of "-1" means all log types, so no code filter is added.
        if (Para("type") != "-1")
        {
            sb.Append(" and L_Code = " + function.GetNumber(Para("type")) + "");
        }


        if (Para("from") != "")
        {
            DateTime d_from, d_to;
            // The date filter is added only when both "from" and "to" parse; if either fails, the
            // dates are ignored entirely.
            if (DateTime.TryParse(Para("from"), out d_from) && DateTime.TryParse(Para("to"), out d_to))
            {
                // These are #-delimited date literals. They cover from midnight of the first day
                // up to 23:59:00 of the last day.
                sb.Append(" and L_Time > #" + d_from.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " 0:00# and L_Time <#" + d_to.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) + " 23:59:00# ");
            }
        }

        if (function.GetNumber(Para("admin")) > 0)
        {
            sb.Append(" and L_AID =" + function.GetNumber(Para("admin")) + "");
        }

        return sb.ToString();
    }

}
