using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebCode;

public partial class admin_setform : adminBase
{
    /// <summary>
    /// "item" saves through ds.SaveData and "list" deletes through ds.DeleteData, each followed by
    /// a script only on success; other formdo values do nothing.
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        switch (Para("formdo"))
        {
            case "item":
                if (ds.SaveData())
                {
                    AddMustDo(1);
                    ScriptReturnPage();
                }
                break;
            case "list":
                if (ds.DeleteData())
                {
                    ScriptLocationReload();
                }
                break;
        }
    }
}
