/*
 * Lists the files in /template/<dir>/ as table rows with a checkbox and an edit link, leaving out
 * names ending in ".aspx". A post with formdo=list deletes each selected file name that passes the
 * InFolder check against /template/.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.IO;
using System.Text;
using WebCode;

public partial class admin_class_listfile : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "list")
        {
            string[] s_files = Para("itemid").Split(',');
            for (int i = 0; i < s_files.Length; i++)
            {
                // A name that fails the InFolder check is skipped without notice.
                if (function.InFolder("/template/" + Para("dir") + "/" + s_files[i], "/template/"))
                {
                    File.Delete(Server.MapPath("/template/" + Para("dir") + "/" + s_files[i]));
                }
            }
        }
    }
    protected string ListFile()
    {
        StringBuilder html = new StringBuilder();
        string[] s_files = Directory.GetFiles(Server.MapPath("/template/" + Para("dir") + "/"), "*.*");
        for (int i = 0; i < s_files.Length; i++)
        {
            // EndsWith here is case-sensitive, so ".ASPX" files are still listed.
            if (!s_files[i].EndsWith(".aspx"))
            {
                // Splitting on both slash kinds leaves the bare file name.
                string[] s_parts = s_files[i].Split('\\', '/');
                string s_name = s_parts[s_parts.Length - 1];
                // The row number comes from the full file array, so skipped ".aspx" files leave
                // gaps; for example 1, 3, 4.
                html.Append("<tr><td>" + (i + 1) + "</td><td style='text-align:left;'><input onclick=\"SelectRow(this)\" type='checkbox' name='itemid' id='box_" + i
                    + "' value='" + s_name + "'  />" + s_name + " &nbsp;<a href='file.aspx?dir=" + Server.UrlEncode(Para("dir")) + "&fn=" + s_name + "' class='edit'>编辑</a></td></tr>");
            }
        }
        return html.ToString();
    }
}
