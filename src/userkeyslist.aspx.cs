/*
 * Admin user-keyword list page. With do=add it inserts the Key into Sys_FastResult along with its
 * search count and reloads SysFastResult, unless a row with that key already exists, in which case
 * it alerts instead. GetWhere builds a k_time filter from rang, using the same range codes as the
 * search-keyword list.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class admin_search_userkeyslist : WebCode.adminBase
{
    protected common_pageContent PageContent;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("do") == "add")
        {
            // The key is passed through GetSafeString before it goes into the existence query.
            if (!ds.IsExist("select F_Key from Sys_FastResult where F_Key='" + WebCode.function.GetSafeString(Para("Key")) +"'"))
            {
                WebCode.SearchManager sm = new WebCode.SearchManager();
                int i_count = sm.GetSearchCount(Para("Key"), "5");
                table = new WebCode.Table("Sys_FastResult");
                table["F_Key"] = Para("Key");
                table["F_Deleted"] = "0";
                // New keys start undeleted with order 50.
                table["F_Order"] = "50";
                table["F_Count"] = i_count.ToString();
                table.Add();
                // Called only after Add, so it runs with the new row in place.
                WebCode.SysFastResult.GetInstance().Initialize();
                ScriptLocationReload();
            }
            else
            {
                WebCode.function.Alert("名称为“"+Para("Key")+"”的关键词已经存在。");
            }
            // Ends the response in both branches, so no page markup follows the script or alert.
            Response.End();
        }
    }
    /// <summary>
    /// rang values: 0 today up to now, 1 yesterday, 2 past seven days, 3 this month, 4 previous
    /// month, 5 one day from date, 6 from..to with the to day included, 10 all rows; any other
    /// value returns an empty string. Bounds are compared as yyyy-MM-dd text.
    /// </summary>
    protected string GetWhere()
    {
        int i_rang = WebCode.function.GetNumber(this.Para("rang"));
        string s_where = "";
        switch (i_rang)
        {
            case 0:
                // The lower bound is midnight today and the upper bound is the current time.
                s_where = " k_time<'" + Now() + "' and k_time>'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                break;
            case 1:
                s_where = " k_time<'" + DateTime.Now.ToString("yyyy-MM-dd") + "' and k_time>'" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + "'";
                break;
            case 2:
                s_where = " k_time>'" + DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd") + "'";
                break;
            case 3:
                s_where = " k_time>'" + DateTime.Now.ToString("yyyy-MM-01") + "'";
                break;
            case 4:
                s_where = " k_time<'" + DateTime.Now.ToString("yyyy-MM-01") + "' and k_time>'" + DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01") + "' ";
                break;
            case 5:
                DateTime d_date = Convert.ToDateTime(WebCode.function.GetDate(this.Para("date")));
                // For a chosen day D, the window is strictly after D's text and before D+1, so
                // timestamps later on D match.
                s_where = " k_time<'" + d_date.AddDays(1).ToString("yyyy-MM-dd") + "' and k_time>'" + d_date.ToString("yyyy-MM-dd")+ "' ";
                break;
            case 6:
                DateTime d_from = Convert.ToDateTime(WebCode.function.GetDate(this.Para("from")));
                DateTime d_to = Convert.ToDateTime(WebCode.function.GetDate(this.Para("to")));
                // d_to plus one day makes the whole to day part of the range.
                s_where = " k_time<'" + d_to.AddDays(1).ToString("yyyy-MM-dd") + "' and k_time>'" + d_from.ToString("yyyy-MM-dd")+ "' ";
                break;
            case 10:
                s_where = " 1=1 ";
                break;
        }
        return s_where;
    }
}
