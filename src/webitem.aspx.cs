/*
 * Admin editor for a collection site in Sys_Collection. On a posted item it first rejects a name
 * already used by another row. It then builds c_xml from the form according to C_Type, strips
 * double quotes from the name, stamps the time and saves. A successful save adds a MustDo point
 * and returns to the previous page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebCode;

public partial class admin_spider_webitem : WebCode.adminBase
{
    protected common_formitem Formitem;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            // C_ID<> the posted OperateTable_ID leaves out the row being edited, so saving with
            // its own unchanged name is not a duplicate.
            if (ds.IsExist(" select top 1 C_Name from Sys_Collection where C_Name='" + function.GetSafeString(Para("C_Name")) + "' and C_ID<>" + function.GetNumber(Para("OperateTable_ID"))))
            {
                function.Alert("网站名称“" + Para("C_Name") + "”有重复！");
            }
            else
            {
                Dictionary<string, string> data = ds.FormToData();
                switch (Para("C_Type"))
                { 
                    case "0":
                    case "1":
                        string s_modify = "0";
                        // W_Modify becomes 1 when either the forbidden-URL or the URL-rule value
                        // differs from its counterpart field without the underscore.
                        if (data["wforbiddenurl"] != data["w_forbiddenurl"] || data["wurlreg"] != data["w_urlreg"])
                        {
                            s_modify = "1";
                        }
                        data["c_xml"] = "<W_Modify>" + s_modify + "</W_Modify><W_Url>" + Para("W_Url") + "</W_Url><W_UrlReg>" + Para("W_UrlReg") + "</W_UrlReg><W_ForbiddenUrl>" + Para("W_ForbiddenUrl") + "</W_ForbiddenUrl>";
                        break;
                    case "2":
                    case "3":
                        // Types 2 and 3 store only the keys; any other type leaves c_xml as it
                        // came from the form.
                        data["c_xml"] = "<W_Keys>" + Para("W_Keys") + "</W_Keys>";
                        break;
                }
                data["c_name"] = data["c_name"].Replace("\"", "");
                data["c_time"] = this.Now();

                if (ds.SaveData(data))
                {
                    // Reached only when SaveData reports success.
                    AddMustDo(1);
                    ScriptReturnPage();
                }
            }
            Response.End();
        }
    }
}
