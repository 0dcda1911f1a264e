/*
 * Page_Load reads the ten most recently updated User_Content rows with status 1 or 2 whose
 * category is in the @para2@ list, and builds one li link per row in a StringBuilder. Each link
 * text is the title shortened by function.GetLimitChar to 40.
 */
using System;
using System.Data.OleDb;
using System.Text;
using WebCode;

public partial class admin_function_errorlist : WebCode.adminBase
{
    protected common_pageContent PageContent;

    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return ((ASP.global_asax)(this.Context.ApplicationInstance)); }
    }

    protected void Page_Load(object sender, EventArgs e)
    {
        StringBuilder sb = new StringBuilder();
        OleDbDataReader odr = ds.GetDataReader("select top 10 c_url,c_title as _title_40,c_title from user_content where (c_status=1 or c_status=2) and c_cid in (@para2@) order by C_Update desc ");
        while (odr.Read())
        {
            sb.Append("<li><a href=\"" + odr["c_url"] + "\" " + odr["c_title"].ToString() + " target=\"_blank\">" + function.GetLimitChar(odr["c_title"].ToString(), 40) + "</a></li>");
        }
        // The reader is closed after the last row so its connection resources are released.
        odr.Close();
    }
}
