/*
 * Admin page for the extra segmenter dictionary: a posted item overwrites /data/sDict_other.inc
 * with the text field, calls AddNewDict on a new Segment and shows an alert, while GetText reads
 * the same file back into the page.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebCode;
using SearchEngine.Segments;

public partial class admin_spider_dict : WebCode.adminBase
{
    protected common_formitem Formitem;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            function.WriteText("/data/sDict_other.inc", Para("text"));
            Segment seg = new Segment();
            // Runs only after the file has been written.
            seg.AddNewDict();
            function.Alert("保存完成！");
        }
    }

    protected string GetText()
    {
        return function.ReadText("/data/sDict_other.inc");
    }
}
