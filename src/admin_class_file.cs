/*
 * Template file editor. GetForbiddenText reads a file under /template/ for display inside a
 * textarea, writing any closing textarea tag as "< /textarea>" so it cannot end the editor early.
 * A formdo=item post reverses that, can copy the old file into /template/bak/, and writes the new
 * text. IsInTemplateDir must accept every path before anything is read, written or copied.
 */
using System;
using System.Text.RegularExpressions;
using WebCode;

public partial class admin_class_file : WebCode.adminBase
{
    /// <summary>
    /// 加载页面
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            String s_text = Para("C_Content");
            // Undoes the escape applied in GetForbiddenText, so a template that contains its own
            // closing textarea tag is saved as it was.
            s_text = Regex.Replace(s_text, @"< /textarea>", @"</textarea>", RegexOptions.IgnoreCase);
            string s_filename = "/template/" + Para("dir") + "/" + Para("fn");
            // dir and fn come from the request, so the resolved path must stay under /template/
            // before the file is written.
            if (!IsInTemplateDir(s_filename))
            {
                Response.End();
                return;
            }
            if (Para("backup") == "1")
            {
                if (System.IO.File.Exists(Server.MapPath(s_filename)))
                {
                    string s_bakdir = "/template/bak/";
                    // The backup name is a second-resolution timestamp plus the file name.
                    // File.Copy does not overwrite, so a second backup of the same file within one
                    // second throws.
                    string s_dt = System.DateTime.Now.ToString("yyyy-MM-dd-HH-mm-ss_");
                    string s_bakfilename = s_bakdir + s_dt + Para("fn");
                    if (!IsInTemplateDir(s_bakfilename))
                    {
                        Response.End();
                        return;
                    }
                    System.IO.File.Copy(Server.MapPath(s_filename), Server.MapPath(s_bakfilename));
                }
            }
            function.WriteText(s_filename, s_text);
            // type 0 uses ScriptReturnPage; any other value runs the Tip script on the parent
            // frame.
            if (Para("type") == "0")
            {
                this.ScriptReturnPage();
            }
            else
            {
                function.RunScript("top.o_parentFrame.Tip()");
            }
            Response.End();
        }
    }


    protected string GetForbiddenText()
    {
        string s_filename = "/template/" + Para("dir") + "/" + Para("fn");
        if (!IsInTemplateDir(s_filename))
        {
            return "";
        }
        String s_text = function.ReadText(s_filename);
        s_text = Regex.Replace(s_text, @"</textarea>", @"< /textarea>", RegexOptions.IgnoreCase);
        return s_text;
    }

    /// <summary>
    /// Both paths are mapped to physical paths and passed through GetFullPath so any ".." segments
    /// collapse before comparing. The base is given exactly one trailing separator so a sibling
    /// folder such as template2 does not pass the prefix test. Case is ignored.
    /// </summary>
    private bool IsInTemplateDir(string s_virtual)
    {
        char[] arr_sep = new char[] { System.IO.Path.DirectorySeparatorChar, System.IO.Path.AltDirectorySeparatorChar };
        string s_base = System.IO.Path.GetFullPath(Server.MapPath("/template/")).TrimEnd(arr_sep) + System.IO.Path.DirectorySeparatorChar;
        string s_full = System.IO.Path.GetFullPath(Server.MapPath(s_virtual));
        return s_full.StartsWith(s_base, StringComparison.OrdinalIgnoreCase);
    }

    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return ((ASP.global_asax)(this.Context.ApplicationInstance)); }
    }
}
