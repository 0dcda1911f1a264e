/*
 * Admin page for one received email; its markup uses GetEmailFile to turn the stored attachment
 * list into download links.
 */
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

    /// <summary>
    /// Splits on commas without trimming, so "a.doc,b.pdf" gives two links, to /upload/email/a.doc
    /// and /upload/email/b.pdf, each followed by a line break. Null or empty input returns an empty
    /// string. The path is attribute-encoded and the shown name is HTML-encoded.
    /// </summary>
    protected string GetEmailFile(string s_file)
    {
        string s_html = "";
        if (!String.IsNullOrEmpty(s_file))
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            string[] arr_file = s_file.Split(',');
            for (int i = 0; i < arr_file.Length; i++)
            {
                sb.Append("<a target=\"_blank\" href=\"" + HttpUtility.HtmlAttributeEncode("/upload/email/" + arr_file[i]) + "\">" + HttpUtility.HtmlEncode(arr_file[i]) + "</a><br />");
            }
            s_html = sb.ToString();
        }
        return s_html;

    }
}
