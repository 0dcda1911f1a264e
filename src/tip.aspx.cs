/*
 * Admin tip page with helpers for its markup. CheckMustDo shows the stored content score when the
 * MustDo app setting is "1", and IsFree returns the Encrypt instance's free state.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Configuration;

public partial class admin_tip : WebCode.adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }
    protected string CheckMustDo()
    {
        
        string s_html = "";
        // Any other value, including a missing setting, yields an empty string.
        if (ConfigurationManager.AppSettings["MustDo"] == "1")
        {
            s_html = "内容得分：得分 <b id='bscore'>" + ds.GetDataString("select D_Content from sys_data where D_Type='MustDo'", "@D_Content@") + "</b> 分。<img src='/admin/images/help.gif' onmouseover='ShowSelectTip(this,1)' />";
        }

        return s_html;
    }

    protected bool IsFree()
    {
        return WebCode.Encrypt.GetInstance().IsFree();
    }
}
