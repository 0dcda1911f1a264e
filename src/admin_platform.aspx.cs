/*
 * On each load, expires the "admintime" cookie by re-adding it with a past date, and ignores any
 * error while doing so. For any host other than localhost it then runs the registration check.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebCode;

public partial class admin_platform : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        try
        {
            HttpCookie aCookie = Request.Cookies.Get("admintime");
            if (aCookie != null)
            {
                aCookie.Expires = DateTime.Now.AddDays(-10);
                Response.Cookies.Add(aCookie);
            }
        }
        catch (Exception)
        {

        }
        if (HttpContext.Current.Request.Url.Host.ToLower() != "localhost")
        {
            Encrypt.GetInstance().CheckRegister();
        }
    }
}
