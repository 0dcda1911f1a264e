/*
 * Page with an empty Page_Load, so it renders its markup as is; it adds a Formitem control field
 * and typed Profile and ApplicationInstance accessors.
 */
using System;
using System.Data.OleDb;
using WebCode;

public partial class admin_function_tipitem : WebCode.adminBase
{
    protected common_formitem Formitem;

    protected void Page_Load(object sender, EventArgs e)
    {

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
