/*
 * Holds helper methods that the page markup calls according to request parameters. They fetch a
 * remote page with a value filled in, pick a keyword from a title, upload an image and optionally
 * shrink it, and look up content templates. The template helpers return a template's "_input"
 * variant, return its text escaped for a script string, or emit script that maps page templates to
 * their field names. A helper also reads a single count.
 */
using System;
using System.Data;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Data.OleDb;
using WebCode;

public partial class admin_dynamic : adminBase
{
    protected int i_sel;

    protected void Page_Load(object sender, EventArgs e)
    {
        i_sel= function.GetNumber(function.GetPara("sel"));
    }
    protected string TranslateByGoogle(string s_url)
    {
        // The "@key@" token in the URL is replaced by the URL-encoded "value" parameter before the
        // fetch.
        string s_path = s_url.Replace("@key@", Server.UrlEncode(Para("value")));
        return function.GetPage(s_path);
    }
    protected string TransTitle()
    {
        string key=Para("title");
        if(string.IsNullOrEmpty(key))
        {
            return "";
        }
        // The title is segmented into space-separated words; the loop keeps the word with the
        // highest matching pattern index and, on ties, the longer word, with the earlier word
        // winning equal lengths.
        SearchEngine.Segments.Segment seg=new SearchEngine.Segments.Segment();
        string[] sps=seg.SegmentText(key).Split(' ');
        int maxIndex=-1;
        int maxPows=-1;
        int maxlen=0;
        // 英文 数字 英文数字
        string[] regSet = new string[3] { "^[a-zA-Z\\-]+$", "^[0-9\\-]+$", "^[a-zA-Z0-9\\-]+$" };
        for (int i = 0; i < sps.Length; i++)
        {
            for (int j = 0; j < regSet.Length; j++)
            {
                // Any word that matches the letters pattern or the digits pattern also matches the
                // third pattern, so in effect the longest matching word wins. Example: for
                // "iPhone", "2010" and "手机", "iPhone" reaches index 2 with length 6, and "2010"
                // (length 4) does not replace it.
                if (System.Text.RegularExpressions.Regex.IsMatch(sps[i], regSet[j]))
                {
                    bool bUpdate = false;
                    if (j > maxPows)
                    {
                        bUpdate = true;
                    }
                    else if (j == maxPows && sps[i].Length > maxlen)
                    {
                        bUpdate = true;
                    }
                    if (bUpdate)
                    {
                        maxIndex = i;
                        maxPows = j;
                        maxlen = sps[i].Length;
                    }
                }
            }
        }
        // No word made only of letters, digits and hyphens gives an empty result.
        if (maxIndex == -1)
        {
            return "";
        }
        // Output is "word|word " followed by the title with every occurrence of the word removed.
        return sps[maxIndex] + "|" + sps[maxIndex] + " " + key.Replace(sps[maxIndex], "");
    }
    protected string SetSmallImage()
    {
        UploadFile uf = new UploadFile();
        // Only the first uploaded path is used; with chkimg=1 it is shrunk to the selwidth width.
        List<string> arrPath=uf.StartUploadFile();
        if (arrPath.Count > 0)
        {
            if (Para("chkimg") == "1")
            {
               return  uf.GetSmallImage(arrPath[0], function.GetNumber(Para("selwidth")));
            }
            else
            {
                return arrPath[0];
            }
        }
        return "";
    }
    protected string isHaveInputTemp()
    {
        string s_temp = ds.GetDataString("select T_Path from User_Template where T_ID=" + function.GetNumber(Para("temp")), "@T_Path@");
        // "x.html" becomes "x_input.html", which is returned only if that file exists under
        // /template/html/.
        s_temp = s_temp.Replace(".html", "_input.html");
        if (File.Exists(Server.MapPath("/template/html/" + s_temp)))
        {
            return s_temp;
        }
        return "";
    }
    protected string GetContentTemplet()
    {
        string path = "/template/html/"
            + ds.GetDataString("select T_Path from User_Template where T_ID=" + function.GetNumber(Para("temp"))
            , "@T_Path@");
        string html = function.ReadText(path);
        // Makes the text fit in a quoted script string: single quotes become double, and CRLF
        // becomes a literal \r\n; a bare LF is left unchanged.
        html = html.Replace("'", "\"");
        html = html.Replace("\r\n", "\\r\\n");
        return html;
    }
    protected string GetPageTemplet()
    {
        StringBuilder out_str = new StringBuilder();
        OleDbDataReader dr = ds.GetDataReader("select T_Disabled,T_ID from User_Template where T_Type=1 ");
        while (dr.Read())
        {
            // T_Disabled holds a comma-separated field ID list for the IN clause; each name gets a
            // leading comma, which Substring(1) strips.
            string s_name = ds.GetDataString("select F_Name from Sys_Field where F_ID in (" + dr.GetString(0) + ")", ",@F_Name@");
            if (s_name.Length > 1)
            {
                s_name = s_name.Substring(1);
            }
            // Emits one script assignment per page template, keyed by T_ID.
            out_str.Append("top.o_pageTemplate[\"" + dr.GetInt32(1) + "\"]=\"" + s_name + "\";");
        }
        dr.Close();
        return out_str.ToString();
    }
    protected int GetMaxID(string s_sql)
    {
        // The caller's SQL must alias the value as "cnt".
        return function.GetNumber(ds.GetDataString(s_sql, "@cnt@"));
    }
}
