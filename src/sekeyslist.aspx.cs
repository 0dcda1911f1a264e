/*
 * Admin search-keyword list page whose GetWhere turns the rang parameter into a V_Date filter for
 * the list query.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class admin_search_sekeyslist : WebCode.adminBase
{
    protected common_pageContent PageContent;
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
    /// <summary>
    /// rang values: 0 today up to now, 1 yesterday, 2 last seven days, 3 from the first of this
    /// month, 4 the previous month, 5 the single day in date, 6 from..to with the to day included,
    /// 10 all rows. Any other value returns an empty string.
    /// </summary>
    protected string GetWhere()
    {
       int i_rang = WebCode.function.GetNumber( this.Para("rang"));
       string s_where = "";
       switch (i_rang)
       { 
           case 0:
               // Bounds are yyyy-MM-dd text, so the lower bound is midnight today and the upper
               // bound is the current time from Now().
               s_where = " V_Date<'" + Now() + "' and V_Date>'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
               break;
           case 1:
               s_where = " V_Date<'" + DateTime.Now.ToString("yyyy-MM-dd") + "' and V_Date>'" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + "'";
               break;
           case 2:
               s_where = " V_Date>'" + DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd") + "'";
               break;
           case 3:
               // The "yyyy-MM-01" format pins the day to the first of the current month.
               s_where = " V_Date>'" + DateTime.Now.ToString("yyyy-MM-01") + "'";
               break;
           case 4:
               s_where = " V_Date<'" + DateTime.Now.ToString("yyyy-MM-01") + "' and V_Date>'" + DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01") + "' ";
               break;
           case 5:
               DateTime d_date = Convert.ToDateTime(WebCode.function.GetDate(this.Para("date")));
               // The upper bound is the next day, so times later on the chosen day still match;
               // the lower bound uses a strict greater-than.
               s_where = " V_Date<'" + d_date.AddDays(1).ToString("yyyy-MM-dd") + "' and V_Date>'" + d_date.ToString("yyyy-MM-dd") + "' ";
               break;
           case 6:
               DateTime d_from = Convert.ToDateTime(WebCode.function.GetDate(this.Para("from")));
               DateTime d_to = Convert.ToDateTime(WebCode.function.GetDate(this.Para("to")));
               // Adding one day to d_to makes the whole to day part of the range.
               s_where = " V_Date<'" + d_to.AddDays(1).ToString("yyyy-MM-dd") + "' and V_Date>'" + d_from.ToString("yyyy-MM-dd") + "' ";
               break;
           case 10:
               s_where = " 1=1 ";
               break;
       }
       return s_where;
    }
}
