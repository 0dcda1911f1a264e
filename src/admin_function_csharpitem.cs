/*
 * Item edit page. A formdo=item post runs /admin/formdo.aspx with the posted form, then calls
 * Translate.Initialize and ends the response. Any other request renders the form normally.
 */
using System;
using System.Data.OleDb;
using WebCode;

public partial class admin_function_csharpitem : WebCode.adminBase
{
    protected common_formitem Formitem;

    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            // true keeps the form and query string so formdo.aspx sees the submitted fields.
            Server.Execute("/admin/formdo.aspx", true);
            Translate.Initialize();
            Response.End();
            return;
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
