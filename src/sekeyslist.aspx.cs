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
    protected string GetWhere()
    {
       int _t = WebCode.function.GetNumber( this.Para("rang"));
       string _w = "";
       switch (_t)
       { 
           case 0:
               _w = " V_Date<'" + Now() + "' and V_Date>'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
               break;
           case 1:
               _w = " V_Date<'" + DateTime.Now.ToString("yyyy-MM-dd") + "' and V_Date>'" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + "'";
               break;
           case 2:
               _w = " V_Date>'" + DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd") + "'";
               break;
           case 3:
               _w = " V_Date>'" + DateTime.Now.ToString("yyyy-MM-01") + "'";
               break;
           case 4:
               _w = " V_Date<'" + DateTime.Now.ToString("yyyy-MM-01") + "' and V_Date>'" + DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01") + "' ";
               break;
           case 5:
               DateTime _d1 = Convert.ToDateTime(WebCode.function.GetDate(this.Para("date")));
               _w = " V_Date<'" + _d1.AddDays(1).ToString("yyyy-MM-dd") + "' and V_Date>'" + _d1.ToString("yyyy-MM-dd") + "' ";
               break;
           case 6:
               DateTime _d2 = Convert.ToDateTime(WebCode.function.GetDate(this.Para("from")));
               DateTime _d3 = Convert.ToDateTime(WebCode.function.GetDate(this.Para("to")));
               _w = " V_Date<'" + _d3.AddDays(1).ToString("yyyy-MM-dd") + "' and V_Date>'" + _d2.ToString("yyyy-MM-dd") + "' ";
               break;
           case 10:
               _w = " 1=1 ";
               break;
       }
       return _w;
    }
}
