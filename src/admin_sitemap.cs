/*
 * XML sitemaps, chosen by the do parameter. "sitemap" builds an index that lists the class sitemap
 * plus one content sitemap per block of 500 content ids. "class" lists every class URL, and
 * "content" lists the published items of one 500-id block chosen by page. Each response goes out
 * as text/xml. s_host is set first so every loc carries the request host.
 */
using System;
using System.Text;
using WebCode;

public partial class admin_sitemap : WebCode.Base
{
    /// <summary>
    /// Sitemap标准
    /// </summary>
    private const string s_xml = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>";
    /// <summary>
    /// Namespace for the urlset documents built by ClassSitemap and ContentSitemap.
    /// </summary>
    private const string s_urlset = "<urlset xmlns=\"http://www.google.com/schemas/sitemap/0.84\">";
    private const string s_sitemapindex = "<sitemapindex xmlns=\"http://www.sitemaps.org/schemas/sitemap/0.9\">";
    private string s_host = "";

    protected void Page_Load(object sender, EventArgs e)
    {
        s_host = "http://" + Request.Url.Host;
        String s_text = "";
        // An unknown or missing do value leaves s_text empty, so an empty text/xml body is sent.
        string s_do = Para("do").ToLower();
        switch (s_do)
        {
            case "sitemap":
                s_text = Sitemap();
                break;
            case "class":
                s_text = ClassSitemap();
                break;
            case "content":
                s_text = ContentSitemap();
                break;
            default:
                break;
        }
        Response.ContentType = "text/xml";
        Response.Write(s_text);
    }

    /// <summary>
    /// 显示sitemap
    /// </summary>
    /// <returns></returns>
    protected string Sitemap()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(s_xml);
        sb.Append(s_sitemapindex);
        sb.Append(SitemapIndex("/class-sitemap.xml", DateTime.Now.ToString("yyyy-MM-dd")));
        // The highest published id sets the number of blocks. For example, a max id of 1234 gives
        // 1234/500D = 2.468, and function.Ceil of that is the loop count. Block i covers ids
        // i*500+1 to (i+1)*500, so block 0 is 1 to 500.
        int cid = function.GetNumber(ds.GetDataString("select max(c_id) as cid from User_Content where C_Status=1 or C_Status=2 ", "@cid@"));

        for (int i = 0; i < function.Ceil(cid / 500D); i++)
        {
            string s_sql = "select max(c_update) as cupdate from User_Content where (C_Status=1 or C_Status=2) and c_id>" + (i * 500) + " and c_id<=" + ((i + 1) * 500);
            string s_sqlDate = function.GetDate(ds.GetDataString(s_sql, "@cupdate@"));
            // A block is listed only when its newest c_update, after function.GetDate and
            // function.GetDateTime, is later than the fixed cutoff in this line.
            if (function.GetDateTime(s_sqlDate) > new DateTime(2000, 1, 1))
            {
                // File numbers start at 1: block i is content-sitemap-(i+1).xml, matching the page
                // arithmetic in ContentSitemap.
                sb.Append(SitemapIndex("/content-sitemap-" + (i + 1) + ".xml", s_sqlDate));
            }
        }
        sb.Append("</sitemapindex>");
        return sb.ToString();
    }

    /// <summary>
    /// 显示分类
    /// </summary>
    /// <returns></returns>
    protected string ClassSitemap()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(s_xml);
        sb.Append(s_urlset);
        System.Data.OleDb.OleDbDataReader odr = ds.GetDataReader(" select c_url from user_class");
        while (odr.Read())
        {
            // Class entries have no stored date, so each one uses the current date as lastmod,
            // with monthly and 0.5.
            sb.Append(UrlIndex(odr.GetString(0), function.GetDate(Now()), "monthly", "0.5"));
        }
        odr.Close();
        sb.Append("</urlset>");
        return sb.ToString();
    }

    /// <summary>
    /// 显示内容
    /// </summary>
    /// <returns></returns>
    protected string ContentSitemap()
    {
        StringBuilder sb = new StringBuilder();
        sb.Append(s_xml);
        sb.Append(s_urlset);
        // page n selects ids (n-1)*500+1 to n*500. For example, page 2 is 501 to 1000, and a page
        // of 0 gives the range above -500 up to 0.
        int page = function.GetNumber(Para("page"));

        System.Data.OleDb.OleDbDataReader odr = ds.GetDataReader(" select c_url,c_update from user_content where (C_Status=1 or C_Status=2) and c_id>" + ((page - 1) * 500) + " and c_id<=" + ((page) * 500));
        while (odr.Read())
        {
            // GetString reads c_url and c_update as strings; lastmod is each row's own update
            // date.
            sb.Append(UrlIndex(odr.GetString(0), function.GetDate(odr.GetString(1)), "monthly", "0.5"));
        }
        odr.Close();
        sb.Append("</urlset>");
        return sb.ToString();
    }

    protected string SitemapIndex(string s_url, string s_date)
    {
        // One index entry: the loc is host plus the relative URL, and lastmod is given as passed.
        return "<sitemap><loc>" + s_host + s_url + "</loc><lastmod>" + s_date + "</lastmod></sitemap>";
    }
    protected string UrlIndex(string s_url, string s_date, string s_freq, string s_priority)
    {
        return "<url><loc>" + s_host + s_url + "</loc><lastmod>" + s_date + "</lastmod><changefreq>" + s_freq + "</changefreq><priority>" + s_priority + "</priority></url>";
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
