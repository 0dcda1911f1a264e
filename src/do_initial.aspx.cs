/*
 * Runs the initial setup. A session counter limits repeated loads, and a site whose WebID equals
 * the MD5 of the host is sent to the login page. Otherwise, with do=change, it stores the posted
 * code as WebID and replaces the named admin with a new row holding full rights. It then
 * reinitializes Encrypt and URLRewriter and redirects to login.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using WebCode;

public partial class do_initial : Base
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // Run is reset only at the later line, so it climbs only across loads that leave early;
        // the sixth such load shows the error page.
        Session["Run"] = function.GetNumber(Session["Run"]) + 1;
        if (function.GetNumber(Session["Run"]) > 5)
        {
            Session["Run"] = "0";
            Response.Write(function.ReadPathText(Server.MapPath("/data/error/1.html")));
            Response.End();
        }
        if (function.GetSysData("WebID") == Encrypt.GetInstance().GetMd5(Request.Url.Host))
        {
            Response.Redirect("/admin/default.aspx");
            Response.End();
        }
        Session["Run"] = "0";
        if (Para("do") == "change")
        {
            // An empty code leaves WebID unchanged.
            if (Para("code") != "")
                ds.ExecuteSQL(" update sys_data set D_content='" + Para("code").Replace("'", "''") + "' where D_type='WebID' ");
            // Deleting first leaves the new row as the only one with this name.
            ds.ExecuteSQL(" delete from Sys_Admin where A_Name='" + Para("user").Replace("'", "''") + "'");
            table = new WebCode.Table("Sys_Admin");
            table["A_Name"] = Para("user");
            table["A_Password"] = FormsAuthentication.HashPasswordForStoringInConfigFile(Para("password"), "MD5");
            // Rights string of 80 '1' characters.
            table["A_Popedom"] = new string('1', 80);
            table["A_Type"] = "0";
            table["A_OnLineTime"] = Now();
            table.Add();
            Encrypt.GetInstance().Initialize();
            URLRewriter.GetInstance().Initialize();
            Response.Redirect("/admin/default.aspx");
        }
    }
}
