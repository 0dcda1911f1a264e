/*
 * AddData turns a template containing @name@ placeholders into a regular expression and matches it
 * against pasted source text. It inserts one sample row per match into user_content, or into
 * user_class when functionname contains "class". It returns the match count and the
 * comma-separated ids of the new rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebCode;

public partial class admin_ordinary_pagehelper : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    protected AddResult AddData()
    {
        string s_tablename = "user_content";
        if ( Para("functionname").Contains("class"))
        {
            s_tablename = "user_class";
        }
        // "/upload/image/" is removed from the template before it becomes a pattern.
        string s_tpl = Para("txttemp").Replace("/upload/image/", "");
        string s_compare=Regex.Escape(s_tpl);
        List<Match> mlist = new List<Match>();
        // Regex.Escape leaves '@' unescaped, so the placeholders can still be found in the escaped
        // template.
        foreach (Match m in Regex.Matches(s_compare, "(@(?<name>[^@]*?)@)", RegexOptions.IgnoreCase))
        {
            mlist.Add(m);
        }
        // Placeholders are found in the escaped template and replaced from last to first, so the
        // Index of earlier matches still points into s_compare.
        for (var i = mlist.Count - 1; i >= 0; i--)
        {
            string s_group = "";
            Match mname = mlist[i];
            // A placeholder directly after a quote captures up to the next quote. For example,
            // src="@C_Image@" becomes src="(?<C_Image>[^'"]*?)". Other placeholders lazily capture
            // any text, including newlines.
            char c = mname.Index > 0 ? s_compare[mname.Index - 1] : ' ';
            if (c == '"'|| c == '\'')
            {
                s_group = "(?<" + mname.Groups["name"] + ">[^'\"]*?)";
            }
            else
            {
                s_group = "(?<" + mname.Groups["name"] + ">(.|\\n)*?)";
            }
            // Only the placeholders are swapped; the other template text stays escaped, so it
            // matches as written.
            s_compare =   s_compare.Substring(0, mname.Index) + s_group + s_compare.Substring(mname.Index + mname.Length);
        }
        // Every literal space (escaped as "\ ") may match any whitespace, even none, in the source.
        s_compare = s_compare.Replace("\\ ", "\\s*");
        StringBuilder sid = new StringBuilder();
        string s_source = Para("txtsource");
        List<Match> mlist2 = new List<Match>();
        foreach (Match m in Regex.Matches(s_source, s_compare, RegexOptions.IgnoreCase))
        {
            mlist2.Add(m);
        }
        // Matches are handled last to first, and i numbers the sample titles and URLs.
        for (var i = mlist2.Count - 1; i >= 0; i--)
        {
            Match mrow = mlist2[i];
            table = new WebCode.Table(s_tablename);
            if (s_tablename == "user_content")
            {

                // Columns first get fixed defaults, and matched placeholder values then overwrite
                // them.
                table["C_Title"] = "样例数据" + i;
                table["C_OutTitle"] = "样例数据" + i;
                table["C_Template"] = "0";
                // The URL is the current time and the match index, so each row gets its own URL
                // and MD5 unless the template supplies C_Url.
                table["C_Url"] = "/" + DateTime.Now.Ticks + "_" + i + "/";
                table["C_URLMd5"] = function.GetUrlMd5(table["C_Url"]);
                table["C_CID"] = Para("cid");
                table["C_Image"] = "";
                table["C_BackImage"] = "";
                table["C_SideImage"] = "";
                table["C_Memo"] = "";
                table["C_OtherUrl"] = "";
                table["c_property"] = "1";
                table["c_commend"] = "2";
                table["C_Tags"] = " ";
                table["C_Click"] = "0";
                table["C_Status"] = "1";
                table["C_Update"] = DateTime.Now.ToString("yyyy-MM-dd");
                table["C_Repeat"] = "0";
                table["C_Index"] = "3";
                table["C_Content"] = " ";
                table["C_Summary"] = " ";
            }
            else
            {
                table["C_Image"] = "";
                table["C_Name"] = "";
                table["C_Alias"] = "";
                table["C_Description"] = " ";
                table["C_Explain"] = " ";
                table["C_ParentExplain"] = " ";
                table["C_Tags"] = "";
                table["C_ParentID"] = Para("cid");
                table["C_Order"] = "0";
                table["C_Template"] = "0";
                table["C_Url"] = "/" + DateTime.Now.Ticks + "_" + i + "/";
                table["C_Link"] = "";
                table["C_URLMd5"] = function.GetUrlMd5(table["C_Url"]);
                table["C_Repeat"] = "0";
                table["C_CTemplate"] = "0";
                table["C_type"] = "0";
                table["C_Compare"] = "";
                table["C_OtherParentID"] = "0";
            }

            // Only placeholders that name a field of the table are copied. Names that are not
            // fields are matched but ignored.
            for (int j = 0; j < mlist.Count; j++)
            {
                Match mname = mlist[j];
                string s_name = mname.Groups["name"].Value;
                if (table.isField(s_name))
                {
                    table[s_name] = mrow.Groups[s_name].Value;
                    switch (s_name.ToLower())
                    {
                        case "c_url":
                            // A URL taken from the source replaces the generated one, so its MD5
                            // is computed again.
                            table["C_URLMd5"] = function.GetUrlMd5(table["C_Url"]);
                            break;
                        case "c_image":
                            {
                                // Only the file name is kept, with either kind of slash accepted:
                                // "a\b/c.jpg" becomes "c.jpg".
                                string[] arr_img = mrow.Groups[s_name].Value.Replace("\\", "/").Split('/');
                                table[s_name] = arr_img[arr_img.Length - 1];
                                break;
                            }
                    }
                }

            }
            table.Add();
            // C_ID is read after Add and added to the id list, which is built with a leading
            // comma.
            sid.Append("," + table["C_ID"]);
        }
        AddResult result = new AddResult();
        result.Count = mlist2.Count;
        // The leading comma is dropped. With no matches, IdList stays "".
        if (sid.Length > 1)
        {
            sid.Remove(0, 1);
        }
        result.IdList = sid.ToString();
        return result;
    }
}

/// <summary>
/// Holds AddData's result: Count is the number of matches and IdList is the comma-separated ids of
/// the inserted rows.
/// </summary>
public class AddResult
{
    public int Count = 0;
    public string IdList = "";
}
