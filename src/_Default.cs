/*
 * Home page guard: when the stored WebID setting is not the MD5 of the request host, or sys_admin
 * has no row, the visitor is sent to /admin/initial.aspx.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.Security;
using System.Data.OleDb;
using WebCode;

public partial class _Default : WebCode.contentPT
{
    /// <summary>
    /// 页面载入
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (function.GetSysData("WebID") != Encrypt.GetInstance().GetMd5(Request.Url.Host) || !ds.IsExist("select top 1 * from sys_admin "))
        {
            Response.Redirect("/admin/initial.aspx");
            Response.End();
        }
    }

    /// <summary>
    /// Typed accessors that hide the inherited members by casting the current context's profile and
    /// application objects.
    /// </summary>
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return ((ASP.global_asax)(this.Context.ApplicationInstance)); }
    }
}
