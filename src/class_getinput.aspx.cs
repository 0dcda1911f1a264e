/*
 * Renders a template file named by "fn" in code. Each Para("name") call in the text becomes the
 * HTML-encoded request value, the text goes through ts.TranslateAll, and then each GetTip tag is
 * replaced by its GetTip output.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text.RegularExpressions;
using System.Data.OleDb;
using WebCode;

public partial class admin_class_getinput : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected string GetContent()
    {
        string html = function.ReadText(Para("fn"));
        // \w* also allows an empty name, Para(""); Replace swaps every copy of a match, so
        // repeated matches do no harm.
        Regex reg = new Regex("Para\\(\"(?<name>\\w*)\"\\)", RegexOptions.IgnoreCase);
        foreach (Match match in reg.Matches(html))
        {
            string value = match.Groups["name"].ToString();
            html = html.Replace(match.Value, Server.HtmlEncode(Para(value)));
        }
        html = ts.TranslateAll(html);
        // Matches codes like "12-3"; unlike the first pattern, this one is case-sensitive.
        Regex sreg = new Regex("<%=GetTip\\(\"(?<code>\\d*\\-\\d*)\"\\)%>");
        foreach (Match match in sreg.Matches(html))
        {
            html = html.Replace(match.ToString(), GetTip(match.Groups["code"].ToString()));
        }
        return html;
    }
}
