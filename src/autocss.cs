/*
 * CSS page. Page_Load sets the text/css content type, parses sel with function.GetNumber into
 * i_sel, and splits para on commas into s_para. Both are protected fields, so the page's own
 * output can read them.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using WebCode;

public partial class autocss : WebCode.Base
{
    protected int i_sel;
    protected string[] s_para;

    protected void Page_Load(object sender, EventArgs e)
    {
        //头文件
        Response.ContentType = "text/css";
        i_sel = function.GetNumber(Para("sel"));
        // An empty para still gives a one-element array holding an empty string.
        s_para = Para("para").Split(',');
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
