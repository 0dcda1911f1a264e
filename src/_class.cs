/*
 * Class (category) page. Page_Load loads the User_Class row named by the id parameter, or by an
 * md5 key mapped through URLRewriter, and gives it to ts. It then reads the paging and sort
 * parameters. GetPageUrl and ExplainClass read from that same row, so they depend on Page_Load
 * having set table first.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Data.OleDb;
using WebCode;

public partial class _class : WebCode.contentPT
{
    protected string s_id = "";
    /// <summary>
    /// Default sort clause, replaced by the ord parameter when one is given.
    /// </summary>
    protected string s_order = "C_Update desc";
    /// <summary>
    /// Page size; Page_Load replaces it with the pagesize parameter as parsed by
    /// function.GetNumber.
    /// </summary>
    protected int i_size = 5;
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return ((ASP.global_asax)(this.Context.ApplicationInstance)); }
    }

    /// <summary>
    /// 页面载入
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {

        if (!string.IsNullOrEmpty(Para("id")))
        {
            table = new Table("User_Class", Para("id"));
            s_id = Para("id");
        }
        else if (!string.IsNullOrEmpty(Para("md5"))) //静态化
        {
            // An md5 with no matching class may belong to a content item. It is run once on
            // content.aspx with jump=1 so that page does not send it back. A request that already
            // carries jump gets the not-found page.
            s_id = URLRewriter.GetInstance().Md5ToId("user_class", Para("md5"));
            if (!string.IsNullOrEmpty(s_id))
            {
                table = new Table("User_Class", s_id);
            }
            else
            {
                //自动检测是否有分类
                if (Para("jump") == "")
                {
                    //直接执行
                    Server.Execute("/content.aspx?jump=1&" + GetParameter("jump"), true);
                }
                else
                {
                    //查询不到数据
                    function.NoFind();
                }
                // Ends here so nothing below runs for an md5 that matched no class.
                Response.End();
            }
        }
        else
        {
            // With neither id nor md5 there is no row to show, so the response ends.
            Response.End();
        }
        ts.UseTable = table;
        //当前页
        i_page = function.GetNumber(Para("pagenow"));
        // A pagenow value that parses to 0 falls back to page 1.
        if (i_page == 0)
        {
            i_page = 1;
        }
        //每页显示数据
        i_size = function.GetNumber(Para("pagesize"));
        if (!string.IsNullOrEmpty(Para("ord"))) //排序字段
        {
            s_order = Para("ord");
        }
    }

    protected string GetPageUrl()
    {
        return GetPageUrl(table["C_URL"]);
    }
    /// <summary>
    /// 解释说明
    /// </summary>
    /// <returns></returns>
    protected string ExplainClass()
    {
        // Each non-empty comma-separated tag in C_Tags is wrapped in strong tags inside C_Explain
        // through function.ReplaceHTML. For example, "CPU,,RAM" handles CPU and RAM and skips the
        // empty middle entry.
        string s_tags = table["C_Tags"];
        //专业词汇
        string[] arr_tag = s_tags.Split(',');
        //分类说明
        string s_value = table["C_Explain"];
        //非空则
        if (!string.IsNullOrEmpty(table["C_Tags"].Trim()))
        {
            for (int i = 0; i < arr_tag.Length; i++)
            {
                if (!string.IsNullOrEmpty(arr_tag[i]))
                {
                    s_value = function.ReplaceHTML(s_value, "(" + arr_tag[i] + ")", "<strong>" + arr_tag[i] + "</strong>", int.MaxValue);
                }
            }
        }
        return s_value;

    }
}
