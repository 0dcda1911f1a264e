/*
 * Content item page. Page_Load loads the User_Content row named by the id parameter, or by an md5
 * key mapped through URLRewriter, and hands it to ts. It then sets the current page from pagenow.
 */
using System;
using System.Web;
using System.Web.SessionState;
using WebCode;

public partial class content : WebCode.contentPT
{
    /// <summary>
    /// 页面载入
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        string s_id = "";
        if (!string.IsNullOrEmpty(Para("id")))
        {
            table = new Table("User_Content", Para("id"));
            s_id = Para("id");
        }
        else if (!string.IsNullOrEmpty(Para("md5"))) //静态化
        {
            // An md5 with no matching content row is tried once on class.aspx with jump=1.
            // class.aspx sends an unmatched md5 back here only when jump is empty, so the pair
            // stops after one hop and shows the not-found page.
            s_id = URLRewriter.GetInstance().Md5ToId("user_content", Para("md5"));
            if (!string.IsNullOrEmpty(s_id))
            {
                table = new Table("User_Content", s_id);
            }
            else
            {
                //自动检测是否有分类
                if (Para("jump") == "")
                {
                    //直接执行
                    Server.Execute("/class.aspx?jump=1&" + GetParameter("jump"), true);
                }
                else
                {
                    //查询不到数据
                    function.NoFind();
                }
                Response.End();
            }
        }
        else
        {
            // With neither id nor md5 there is nothing to load, so the response ends.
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


    }
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return ((ASP.global_asax)(this.Context.ApplicationInstance)); }
    }
}
