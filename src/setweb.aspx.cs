/*
 * Site settings page. On an item post each named form field is written into its matching sys_data
 * row, then SEO is reinitialised and a confirmation alert is shown.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebCode;
public partial class admin_manage_setweb : WebCode.adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            // Each name is both the form field read and the D_type of the row it updates.
            string[] list = new string[]{"WebID", 
        "WebName", 
        "WatermarkAlpha", 
        "Watermark", 
        "EndDate", 
        "Email", 
        "Language", 
        "NoExtend", 
        "ExtendEndDate-33", 
        "ExtendEndDate-37", 
        "ExtendEndDate-5", 
        "ExtendEndDate-31", 
        "ExtendEndDate-41"};
            for (int i = 0; i < list.Length; i++)
            {
                // A missing field is stored as an empty value, and single quotes are doubled for
                // the SQL literal.
                ds.ExecuteSQL(" update sys_data set D_content='" + (Para(list[i]) ?? "").Replace("'", "''") + "' where D_type='" + list[i] + "' ");
            }
            // Runs once, after all rows are written.
            SEO.GetInstance().Initialize();
            function.Alert("保存完成！");
            Response.End();
        }
    }
}
