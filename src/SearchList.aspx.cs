/*
 * Shows admin search results from a Lucene index through SearchManager. Page_Load copies the query
 * parameters wd, pn, nid and tp into fields, and ShowResult uses them to build the query, exclude
 * the listed ids, run the search and render the HTML. The output holds a result count, links for
 * related keywords, the hits and page links that repeat the same parameters.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Data.OleDb;
using System.Text;
using System.Collections.Generic;
using Lucene.Net.Search;
using WebCode;
using Lucene.Net.Index;

public partial class admin_getcontent_search : adminBase
{


    /// <summary>
    /// Content type filter; 5 means no type restriction.
    /// </summary>
    protected int i_type;
    protected SearchManager sm = new SearchManager();
    protected string s_key = "";
    protected string s_id = "";
    protected int i_size = 10;
    protected void Page_Load(object sender, EventArgs e)
    {
        s_key = Para("wd");
        i_page = function.GetNumber(Para("pn"));
        // A missing or zero page number falls back to the first page.
        if (i_page == 0)
        {
            i_page = 1;
        }
        i_size = 10;
        s_id = Para("nid");
        // An absent tp defaults to 5, which ShowResult treats as "all types".
        if (string.IsNullOrEmpty(Para("tp")))
        {
            i_type = 5;
        }
        else
        {
            i_type = function.GetNumber(Para("tp"));
        }
    }
    protected string ShowResult()
    {
        if (s_key == "")
        {
            return "";
        }
        sm.SetNewPath("index");
        sm.SummaryCount = 115;
        sm.AddPhrase(s_key);
        sm.SetTemplate("<div class=\"f\"><span class=\"r\" ><input type='checkbox' id=\"box_@id@\" onclick=\"checkRowToggle('@id@')\" /><a href=\"@href@\" id=\"ahr@id@\" target=\"_blank\">@title@</a></span><br />@content@<br /><nobr><span class=\"d\">@date@ - @class@ </span></nobr></div>");
        // A type other than 5 adds a required c_type term.
        if (i_type != 5)
        {
            sm.AddOtherQuery(new TermQuery(new Term("c_type", i_type.ToString())), Occur.MUST);
        }
        // Each comma-separated id in nid becomes an excluded term "2_<id>"; an empty nid still
        // yields one empty element and so excludes "2_".
        string[] sa = s_id.Split(',');
        if (sa.Length > 0)
        {
            for (int k = 0; k < sa.Length; k++)
            {
                sm.AddOtherQuery(new TermQuery(new Term("id", "2_" + sa[k])), Occur.MUST_NOT);
            }
        }
        string s_result = sm.RunSearch(i_page, i_size, i_type.ToString());
        StringBuilder html = new StringBuilder(8000);
        if (string.IsNullOrEmpty(s_result))
        {
            html.Append(sm.NoFind().Replace("@key@", Server.HtmlEncode(s_key)));
        }
        else
        {
            // The count shown is ResultCount plus CustomCount, the same sum the page count uses
            // below.
            html.Append( "<div id=\"divcount\">找到相关网页约" + (sm.ResultCount + sm.CustomCount) + "篇</div>");
            List<string> keyss = sm.GetRight(s_key);
            if (keyss.Count > 0)
            {
                StringBuilder right = new StringBuilder();
                for (int i = 0; i < keyss.Count; i++)
                {
                    // Keyword links keep nid and tp, so the filters carry over to the new search.
                    right.Append(" <a href='search.aspx?nid=" + Server.UrlEncode(s_id) + "&tp=" + i_type + "&wd=" + Server.UrlEncode(keyss[i]) + "'>" + Server.HtmlEncode(keyss[i]) + "</a>");
                }
                html.Append(right.ToString());
            }
            html.Append( s_result);
            html.Append("<br />");
            // The cast to double keeps the fraction for function.Ceil; for example, 23 hits with a
            // page size of 10 gives 2.3 before rounding.
            html.Append("<div id=\"divpage\">" + function.GetNumberPage("search.aspx?nid=" + Server.UrlEncode(s_id) + "&wd=" + Server.UrlEncode(s_key) + "&tp=" + i_type + "&pn=@pagenumber@", i_page, function.Ceil((double)(sm.ResultCount + sm.CustomCount) / i_size)) + "</div>");
        }
        return html.ToString();
    }
}
