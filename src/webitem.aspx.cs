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
            if (ds.IsExist(" select top 1 C_Name from Sys_Collection where C_Name='" + function.GetSafeString(Para("C_Name")) + "' and C_ID<>" + function.GetNumber(Para("OperateTable_ID"))))
            {
                function.Alert("网站名称“" + Para("C_Name") + "”有重复！");
            }
            else
            {
                Dictionary<string, string> _fv = new Dictionary<string, string>();
                _fv = ds.FormToData();
                switch (Para("C_Type"))
                { 
                    case "0":
                    case "1":
                        string _modify = "0";
                        if (_fv["wforbiddenurl"] != _fv["w_forbiddenurl"] || _fv["wurlreg"] != _fv["w_urlreg"])
                        {
                            _modify = "1";
                        }
                        _fv["c_xml"] = "<W_Modify>" + _modify + "</W_Modify><W_Url>" + Para("W_Url") + "</W_Url><W_UrlReg>" + Para("W_UrlReg") + "</W_UrlReg><W_ForbiddenUrl>" + Para("W_ForbiddenUrl") + "</W_ForbiddenUrl>";
                        break;
                    case "2":
                    case "3":
                        _fv["c_xml"] = "<W_Keys>" + Para("W_Keys") + "</W_Keys>";
                        break;
                }
                _fv["c_name"] = _fv["c_name"].Replace("\"", "");
                _fv["c_time"] = this.Now();

                if (ds.SaveData(_fv))
                {
                    AddMustDo(1);
                    ScriptReturnPage();
                }
            }
            Response.End();
        }
    }
}
