/*
 * Runs the admin login page: Page_Load sends the browser to the initial setup page when the site
 * ID is "0" or sys_admin has no rows, and handles "do=exit" logout. CheckUser checks the optional
 * verification code, then looks up the admin by name and MD5 password hash. On success it stores
 * an AdminInfo under session "AdminData", stamps the online time, writes a log entry and moves the
 * top frame to the platform page. Each failed login raises session "CheckTime"; from the second
 * failure "UseCode" becomes 1, which turns on the code check in CheckUser and shows the code box
 * through ShowCode.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using WebCode;

public partial class admin_Default : Base
{
    protected void Page_Load(object sender, EventArgs e)
    {
        // The setup check runs before the "do" switch, so a logout request on a site that is not
        // set up still lands on the initial page.
        if (function.GetSysData("WebID") == "0" || !ds.IsExist("select top 1 * from sys_admin "))
        {
            Response.Redirect("/admin/initial.aspx");
            Response.End();
        }
        switch (function.GetPara("do").ToLower())
        {
            case "exit":
                Session.RemoveAll();
                Session.Abandon();
                // Setting a past expiry on the response cookies makes the browser drop adminid and
                // admintime.
                HttpContext.Current.Response.Cookies["adminid"].Expires = DateTime.Now.AddYears(-100);
                HttpContext.Current.Response.Cookies["admintime"].Expires = DateTime.Now.AddYears(-100);
                break;
        }
    }
    /// <summary>
    /// Returns a CSS display value, so the code box stays hidden until UseCode is 1.
    /// </summary>
    protected string ShowCode()
    {
        if (function.GetNumber(Session["UseCode"]) != 1)
        {
            return "none";
        }
        else
        {
            return "";
        }
    }
    protected void CheckUser()
    {
        int cn = function.GetNumber(Session["UseCode"]);
        string s_code = function.GetRequest(Session["CheckCode"]);
        // The stored code is removed before comparing, so each code serves one attempt; a resubmit
        // finds an empty s_code and fails while the code check is on.
        Session.Remove("CheckCode");
        // When UseCode is not 1 the posted code is ignored entirely.
        if (cn == 1 && (s_code == "" || function.GetPara("code") != s_code))
        {
            function.RunScript("$T('spnchk').innerHTML=\"<br />校验码错误！\";$T('code').focus();top.CheckRefresh();");
        }
        else
        {
            WebCode.DataSet da = WebCode.DataSet.GetInstance();
            OleDbDataReader dr = da.GetDataReader(" select A_ID,A_Name,A_Popedom " +
                " from sys_admin where a_name='" + function.GetSafeString(function.GetPara("user")) +
                "' and a_password='" + FormsAuthentication.HashPasswordForStoringInConfigFile(function.GetPara("password"), "MD5") + "' ");
            if (dr.Read())
            {
                AdminInfo ai = new AdminInfo();
                // Ordinals 0, 1 and 2 follow the column order of the select above.
                ai.Id = dr.GetInt32(0);
                ai.Name = dr.GetString(1);
                ai.Popedom = dr.GetString(2);
                Session.Add("AdminData", ai);
                WebCode.Table t = new WebCode.Table("Sys_Admin", ai.Id.ToString());
                t["A_OnLineTime"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm");
                t.Update();
                SysAdminLog.GetInstance().AddLog("0", "管理员“" + ai.Name + "”登录成功。");
                function.RunScript("top.location.href='/admin/platform.aspx';");
            }
            else
            {
                function.RunScript("$T('spnuser').innerHTML=\"<br />用户名或密码错误！\";$T('user').focus();");
                // Example: the first failure sets CheckTime to 1; the second sets it to 2, turns
                // on UseCode and refreshes the code image.
                Session["CheckTime"] = function.GetNumber(Session["CheckTime"]) + 1;
                if (function.GetNumber(Session["CheckTime"]) >= 2)
                {
                    Session["UseCode"] = 1;
                    function.RunScript("top.CheckRefresh();");
                }
            }
            dr.Close();
        }
    }
}
