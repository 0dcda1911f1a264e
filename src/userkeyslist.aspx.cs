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
            if (!ds.IsExist("select F_Key from Sys_FastResult where F_Key='" + WebCode.function.GetSafeString(Para("Key")) +"'"))
            {
                WebCode.SearchManager _sm = new WebCode.SearchManager();
                int _c = _sm.GetSearchCount(Para("Key"), "5");
                table = new WebCode.Table("Sys_FastResult");
                table["F_Key"] = Para("Key");
                table["F_Deleted"] = "0";
                table["F_Order"] = "50";
                table["F_Count"] = _c.ToString();
                table.Add();
                WebCode.SysFastResult.GetInstance().Initialize();
                ScriptLocationReload();
            }
            else
            {
                WebCode.function.Alert("名称为“"+Para("Key")+"”的关键词已经存在。");
            }
            Response.End();
        }
    }
    protected string GetWhere()
    {
        int _t = WebCode.function.GetNumber(this.Para("rang"));
        string _w = "";
        switch (_t)
        {
            case 0:
                _w = " k_time<'" + Now() + "' and k_time>'" + DateTime.Now.ToString("yyyy-MM-dd") + "'";
                break;
            case 1:
                _w = " k_time<'" + DateTime.Now.ToString("yyyy-MM-dd") + "' and k_time>'" + DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd") + "'";
                break;
            case 2:
                _w = " k_time>'" + DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd") + "'";
                break;
            case 3:
                _w = " k_time>'" + DateTime.Now.ToString("yyyy-MM-01") + "'";
                break;
            case 4:
                _w = " k_time<'" + DateTime.Now.ToString("yyyy-MM-01") + "' and k_time>'" + DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01") + "' ";
                break;
            case 5:
                DateTime _d1 = Convert.ToDateTime(WebCode.function.GetDate(this.Para("date")));
                _w = " k_time<'" + _d1.AddDays(1).ToString("yyyy-MM-dd") + "' and k_time>'" + _d1.ToString("yyyy-MM-dd")+ "' ";
                break;
            case 6:
                DateTime _d2 = Convert.ToDateTime(WebCode.function.GetDate(this.Para("from")));
                DateTime _d3 = Convert.ToDateTime(WebCode.function.GetDate(this.Para("to")));
                _w = " k_time<'" + _d3.AddDays(1).ToString("yyyy-MM-dd") + "' and k_time>'" + _d2.ToString("yyyy-MM-dd")+ "' ";
                break;
            case 10:
                _w = " 1=1 ";
                break;
        }
        return _w;
    }
}
