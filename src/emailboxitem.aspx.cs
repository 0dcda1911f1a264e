using System;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class admin_email_emailboxitem : WebCode.adminBase
{
    protected common_formitem Formitem;
    protected void Page_Load(object sender, EventArgs e)
    {
        
    }

    protected string GetEmailFile(string s_file)
    {
        string _sc = "";
        if (!String.IsNullOrEmpty(s_file))
        {
            System.Text.StringBuilder _sb = new System.Text.StringBuilder();
            string[] _ss = s_file.Split(',');
            for (int i = 0; i < _ss.Length; i++)
            {
                _sb.Append("<a target=\"_blank\" href=\"" + HttpUtility.HtmlAttributeEncode("/upload/email/" + _ss[i]) + "\">" + HttpUtility.HtmlEncode(_ss[i]) + "</a><br />");
            }
            _sc = _sb.ToString();
        }
        return _sc;

    }
}
