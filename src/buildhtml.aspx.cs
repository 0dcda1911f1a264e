/*
 * Static pages are generated in batches driven by the browser. BuildUrl writes JavaScript lines
 * that push one query string per batch onto s_con. Each later request then calls BuildHTML.
 * BuildHTML renders content or class pages for one id range, and it can also regenerate the home
 * and 404 pages, the merged JS and CSS, and the search index. Pages are produced by requesting
 * them over HTTP from this same host and port. The output is saved to disk through CacheFile.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Reflection;
using System.Web;
using System.Web.Security;
using System.Threading;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using System.Text;
using WebCode;
using System.Text.RegularExpressions;
using System.IO;


public partial class admin_ordinary_buildhtml : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
    }
    /// <summary>
    /// Content batches come first, then class batches, then one line each for the home page,
    /// scripts and index when those options are selected.
    /// </summary>
    protected string BuildUrl()
    {
        StringBuilder result = new StringBuilder();
        result.Append(BuildTableUrl("content"));
        result.Append(BuildTableUrl("class"));
        result.Append(BuildOtherUrl("chkhomepage"));
        result.Append(BuildOtherUrl("chkjs"));
        result.Append(BuildOtherUrl("chkindex"));
        return result.ToString();
    }
    protected string BuildOtherUrl(string s_name)
    {
        string s_result = "";
        // An option that is unset or 0 adds no line. Otherwise its raw value is passed on, for
        // example "chkhomepage=1".
        if (function.GetNumber(Para(s_name)) != 0)
        {
            s_result = "s_con.push('" + s_name + "=" + Para(s_name) + "');\r\n";
        }
        return s_result;
    }
    protected string BuildTableUrl(string s_name)
    {
        int maxid = 0;
        int minid = 0;
        int range = function.GetNumber(Para("range"));
        int startid = 0;
        int endid = 0;
        StringBuilder result = new StringBuilder();
        // A rad value of "0" skips this table. "1" covers all ids from the smallest to the
        // largest. Any other value uses the start and end fields, with blanks falling back to min
        // or max, and an end above the maximum is lowered to it.
        if (Para("rad" + s_name) != "0")
        {
            maxid = GetMaxMinId(0, s_name);
            minid = GetMaxMinId(1, s_name);
            if (Para("rad" + s_name) == "1")
            {
                // GetMaxMinId(1) is the smallest id and GetMaxMinId(0) the largest, so the batches go
                // upward.
                startid = minid;
                endid = maxid;
            }
            else
            {
                if (Para(s_name + "start") == "")
                {
                    startid = minid;
                }
                else
                {
                    startid = function.GetNumber(Para(s_name + "start"));
                }
                if (Para(s_name + "end") == "")
                {
                    endid = maxid;
                }
                else
                {
                    endid = function.GetNumber(Para(s_name + "end"));
                    if (endid > maxid)
                    {
                        endid = maxid;
                    }
                }
            }

            // With range=50, start 1 and end 120, three batches are pushed: 1–51, 51–101 and
            // 101–151. Each one carries rad=2 so that BuildPage uses these explicit bounds.
            for (int id = startid; id <= endid; id += range)
            {
                result.Append(" s_con.push('range=" + range + "&rad" + s_name + "=2&" + s_name + "start=" + id + "&" + s_name + "end=" + (id + range) + "');\r\n ");
            }
        }
        return result.ToString();
    }
    /// <summary>
    /// BuildHTML reads the same parameters as the query strings that BuildUrl pushed. It handles
    /// one batch and returns an HTML status line for each task it ran.
    /// </summary>
    protected string BuildHTML()
    {
        StringBuilder sb = new StringBuilder();
        CacheFile cf = new CacheFile();
        if ( function.GetNumber(Para("radcontent")) != 0 )
        {
            BuildPage("content");
            sb.Append("生成内容页面" + Para("contentstart") + "-" + Para("contentend") + " 完成。<br />");
        }

        if (function.GetNumber(Para("radclass")) != 0)
        {
            BuildPage("class");
            sb.Append("生成分类页面" + Para("classstart") + "-" + Para("classend") + " 完成。<br />");
        }

        if (Para("chkhomepage") == "1")
        {
            // Both pages are fetched from this server. A timer value is added to the query, and
            // the result is written into the base path as default.html and 404.html.
            cf.GetPageLocal(cf.GetBasePath() + "\\default.html", "http://" + Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + "/default.aspx?timer=" + Now());
            cf.GetPageLocal(cf.GetBasePath() + "\\404.html", "http://" + Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + "/operate.aspx?sel=404&timer=" + Now());
            PublicClass.GetInstance().Reset();
            sb.Append("生成首页完成。<br />");
        }
        if (Para("chkjs") == "1")
        {
            //生成网站css和js的
            string s= WebCode.function.ReadText("/template/inc/html2js.inc");
            // Each non-empty line of html2js.inc has the form "target path,url". The page at the
            // url is fetched and saved to the mapped target path.
            string[] arr = Regex.Split(s, "\r\n");
            for (int i = 0; i < arr.Length; i++)
            {
                if (!string.IsNullOrEmpty(arr[i]))
                {
                    string[] cc = arr[i].Split(',');
                    string s_url = "http://" + Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + cc[1];
                    // An ".aspx" url gets a "?" so that the "&rnd=…" added below forms a query
                    // string, giving for example "/a.aspx?&rnd=…".
                    if (s_url.EndsWith("aspx"))
                    {
                        s_url += "?";
                    }
                    cf.GetPageLocal(HttpContext.Current.Server.MapPath(cc[0]), s_url + "&rnd=" + Now());
                }
            }
            // The JS and CSS bundles are rebuilt after the html2js files have been written.
            BuildJS();
            BuildCSS();
            sb.Append("生成脚本完成。<br />");
        }
        if (function.GetNumber(Para("chkindex")) != 0)
        {
            // A value of "1" clears the index first. Rows with C_Index=1 are reset to 0 and the
            // index directory is removed. Any other non-zero value reindexes without clearing.
            if (Para("chkindex") == "1")
            {
                string s_cid = ds.GetDataString("select C_ID from user_class where C_Name='作弊'", "@C_ID@");
                //先把索引去掉
                ds.ExecuteSQL(" update User_Content set C_Index=0  where C_Index=1 and C_Status=1 and C_CID<>0" + s_cid);
                string s_indexpath =function.GetConfigValue("IndexPath");
                // Doubled backslashes from the config value are collapsed before the "\index"
                // folder is appended.
                s_indexpath = s_indexpath.Replace("\\\\","\\");

                function.RemoveDirectory(s_indexpath+"\\index");
            }
            // Indexing runs on its own thread, so the request returns without waiting for it to
            // finish.
            Thread th = new Thread(RunIndex);
            th.Start();
            sb.Append("索引数据完成。<br />");
        }
        return sb.ToString();
    }

    /// <summary>
    /// Runs the index build and then reinitializes SysFastResult. Exceptions are logged and not
    /// rethrown, because an unhandled exception on this thread would end the process.
    /// </summary>
    private void RunIndex()
    {
        try
        {
            Index idx = Index.GetInstance();
            idx.RunIndex();
            SysFastResult.GetInstance().Initialize();
        }
        catch (Exception ex)
        {
            TempLog log = TempLog.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType.Name);
            log.WriteLog(MethodInfo.GetCurrentMethod() + " 索引 | error=" + ex.Message);
        }
    }


    /// <summary>
    /// Every stylesheet linked by href in css.inc is joined into common.css, written as UTF-8.
    /// common.css itself is skipped because it is the output file.
    /// </summary>
    protected void BuildCSS()
    {
        string s = WebCode.function.ReadText("/template/inc/css.inc");
        StringBuilder sb = new StringBuilder();
        foreach (Match m in System.Text.RegularExpressions.Regex.Matches(s, "href=\"(?<file>[^\"]*?)\""))
        {
            string s_f = m.Groups["file"].Value;
            if (s_f.IndexOf("common.css") == -1)
            {
                sb.Append("\r\n" + WebCode.function.ReadText(s_f));
            }
        }

        System.IO.File.WriteAllText(HttpContext.Current.Server.MapPath("/template/css/common.css"), sb.ToString(), System.Text.Encoding.UTF8);
    }

    /// <summary>
    /// Every script linked by src in js.inc is joined into all.js, written as UTF-8. all.js itself
    /// is skipped because it is the output file.
    /// </summary>
    protected void BuildJS()
    {
        string s = WebCode.function.ReadText("/template/inc/js.inc");
        StringBuilder sb = new StringBuilder();
        foreach (Match m in System.Text.RegularExpressions.Regex.Matches(s, "src=\"(?<file>[^\"]*?)\""))
        {
            string s_f = m.Groups["file"].Value;
            if (s_f.IndexOf("all.js") == -1)
            {
                sb.Append("\r\n" + WebCode.function.ReadText(s_f));
            }
        }

        System.IO.File.WriteAllText(HttpContext.Current.Server.MapPath("/template/js/all.js"), sb.ToString(), System.Text.Encoding.UTF8); 
    }

    
    /// <summary>
    /// An i_sel of 0 returns max(c_ID) and any other value returns min(c_ID). s_name completes the
    /// table name, so "content" reads user_content.
    /// </summary>
    protected int GetMaxMinId(int i_sel,string s_name)
    {
        string s_sql = "";
        if (i_sel == 0)
        {
            s_sql = " select max(c_ID) as id from user_"+s_name ;
        }
        else
        {
            s_sql = " select min(c_ID) as id from user_" + s_name;
        }
        return function.GetNumber(ds.GetDataString(s_sql, "@id@"));
    }

    /// <summary>
    /// The start and end are worked out the same way as in BuildTableUrl, but ids are walked one at
    /// a time and the method stops after i_range ids. For a batch pushed as start 51, end 101 with
    /// range 50, it renders ids 51–100 and returns before reaching 101.
    /// </summary>
    protected void BuildPage(string s_name)
    {
        CacheFile cf = new CacheFile();
        int i_range = function.GetNumber(Para("range"));
        int i_count = 0;
        int i_start = 0;
        int i_end = 0;
        int i_max = GetMaxMinId(0, s_name);
        int i_min = GetMaxMinId(1, s_name);
        if (Para("rad" + s_name) == "1")
        {
            i_start = i_min;
            i_end = i_max ;
        }
        else
        {
            if (Para(s_name + "start") == "")
            {
                i_start = i_min;
            }
            else
            {
                i_start = function.GetNumber(Para(s_name + "start"));
            }
            if (Para(s_name + "end") == "")
            {
                i_end = i_max;
            }
            else
            {
                i_end = function.GetNumber(Para(s_name + "end"));
                if (i_end > i_max)
                {
                    i_end = i_max;
                }
            }
        }
        for (int id = i_start; id <= i_end; id++)
        {
            OleDbDataReader reader = ds.GetDataReader(" select c_id,C_URLMd5,C_Repeat from user_" + s_name + " where c_ID= " + id);
            // An id with no row still counts toward the batch size.
            if (reader.Read())
            {
                string md = "";
                // Rows with C_Repeat 0 are saved under the normal cache path. Other rows go to the
                // 404 path.
                if (reader.GetInt32(2) == 0)
                {
                    md = cf.GetPath("user_" + s_name, reader.GetString(1));
                }
                else
                {
                    md = cf.Get404Path("user_" + s_name, reader.GetString(1));
                }
                //这里先把旧的文件删掉，否则可能会因为栏目更改等引起的静态文件不会更新。
                cf.DeleteFileByMd5("user_" + s_name, reader.GetString(1));

                // The page is requested from this server by id, and the response is saved to the
                // path chosen above.
                cf.GetPageLocal(md, "http://" + Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + "/" + s_name + ".aspx?id=" + reader.GetInt32(0) + "&timer=" + Now());
            }
            reader.Close();
            i_count++;
            if (i_count % i_range ==0)
            {
                return;
            }

        }
    }
}
