using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using WebCode;

public partial class admin_class_getcompare : adminBase
{
    /// <summary>
    /// Empty unless a cid is given; otherwise it holds the class's C_Compare text, with "&lt;
    /// /textarea&gt;" turned back into "&lt;/textarea&gt;".
    /// </summary>
    public string s_class = "";
    protected void Page_Load(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(Para("cid")))
        {
            table = new WebCode.Table("User_Class", Para("cid"));
            s_class = table["C_Compare"].Replace("< /textarea>", "</textarea>");
        }
    }
}
