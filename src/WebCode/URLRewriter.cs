/*
 * Rewrites or redirects each request before any page runs. It tries a permanent redirect table
 * first, then a host-bound start page for the bare root, then the regex rules. Last, extensionless
 * or .html paths with no file on disk are looked up by the MD5 of the path, either as a saved HTML
 * file or through /class.aspx. Every module object reads the tables of the one static instance
 * through GetInstance(), and those tables stay empty until Initialize loads them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;

namespace WebCode
{
    /// 地址重写：301转向、域名绑定、网站地图、重写规则、按 C_Url 找分类和内容（web.config 中注册）
    public class URLRewriter : IHttpModule
    {
        private static URLRewriter instance = new URLRewriter();
        private List<string[]> lst_rule = new List<string[]>();
        private Dictionary<string, string> dic_redirect = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        private Dictionary<string, string> dic_domain = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public static URLRewriter GetInstance()
        {
            return instance;
        }

        public void Initialize()
        {
            DataSet ds = DataSet.GetInstance();
            List<string[]> rules = new List<string[]>();
            // Built-in rules go ahead of the database rows, and the first matching rule wins, so
            // stored rules cannot take over these paths; for example /content-sitemap-3.xml
            // becomes /admin/sitemap.aspx?do=content&page=3.
            rules.Add(new string[] { @"^/sitemap\.xml$", "/admin/sitemap.aspx?do=sitemap" });
            rules.Add(new string[] { @"^/class-sitemap\.xml$", "/admin/sitemap.aspx?do=class" });
            rules.Add(new string[] { @"^/content-sitemap-(\d+)\.xml$", "/admin/sitemap.aspx?do=content&page=$1" });
            rules.Add(new string[] { @"^/robots\.txt$", "/operate.aspx?sel=24" });
            foreach (string s_row in ds.GetDataList("select R_From,R_To from Sys_Rewrite order by R_Order,R_ID", "@R_From@\n@R_To@"))
            {
                string[] arr = s_row.Split('\n');
                try
                {
                    // The Regex is built only to test the pattern: a row that fails to parse is
                    // logged and dropped instead of making every later request throw at the match
                    // below.
                    new Regex(arr[0]);
                    rules.Add(arr);
                }
                catch (ArgumentException ex)
                {
                    TempLog.GetLogger("URLRewriter").WriteLog("重写规则 " + arr[0] + " | error=" + ex.Message);
                }
            }
            Dictionary<string, string> redirect = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string s_row in ds.GetDataList("select R_From,R_To from Sys_Redirect", "@R_From@\n@R_To@"))
            {
                string[] arr = s_row.Split('\n');
                redirect[arr[0].Trim()] = arr[1].Trim();
            }
            Dictionary<string, string> domain = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            foreach (string s_row in ds.GetDataList("select D_Name,D_Url from Sys_Domain", "@D_Name@\n@D_Url@"))
            {
                string[] arr = s_row.Split('\n');
                domain[arr[0].Trim()] = arr[1].Trim();
            }
            // Each collection is complete before it is assigned, so no request walks a list that
            // is still being filled.
            lst_rule = rules;
            dic_redirect = redirect;
            dic_domain = domain;
        }

        public string Md5ToId(string s_table, string s_md5)
        {
            return DataSet.GetInstance().GetDataString("select C_ID from " + s_table + " where C_URLMd5=?", "@C_ID@", s_md5);
        }

        public void Init(HttpApplication app)
        {
            app.BeginRequest += OnBeginRequest;
        }

        public void Dispose()
        {
        }

        private void OnBeginRequest(object sender, EventArgs e)
        {
            HttpContext context = ((HttpApplication)sender).Context;
            URLRewriter rewriter = GetInstance();
            // The bare root is read from RawUrl and kept as "/"; any other request uses
            // Request.Path, which carries no query string.
            string s_path = context.Request.RawUrl.Split('?')[0] == "/" ? "/" : context.Request.Path;
            string s_to;
            // A redirect key may be the path alone or the host followed by the path; the path-only
            // key is tried first.
            if (rewriter.dic_redirect.TryGetValue(s_path, out s_to) || rewriter.dic_redirect.TryGetValue(context.Request.Url.Host + s_path, out s_to))
            {
                // Passing true ends the response here, so none of the steps below run for a
                // redirected request.
                context.Response.RedirectPermanent(s_to, true);
            }
            if (s_path == "/" && rewriter.dic_domain.TryGetValue(context.Request.Url.Host, out s_to))
            {
                s_path = s_to;
                // A bound target with an extension is served directly; one without, such as a
                // folder path, goes through the rules and lookup below as if it had been
                // requested.
                if (Path.HasExtension(s_to))
                {
                    context.RewritePath(s_to);
                    return;
                }
            }
            // Rules see the path plus its query string, so a pattern anchored with $ after the
            // path stops matching once a query is present.
            string s_url = s_path + context.Request.Url.Query;
            foreach (string[] rule in rewriter.lst_rule)
            {
                if (Regex.IsMatch(s_url, rule[0], RegexOptions.IgnoreCase))
                {
                    context.RewritePath(Regex.Replace(s_url, rule[0], rule[1], RegexOptions.IgnoreCase));
                    return;
                }
            }
            if (s_path == "/" || (Path.HasExtension(s_path) && !s_path.EndsWith(".html")) || File.Exists(context.Request.PhysicalPath))
            {
                return;
            }
            string s_md5 = function.GetUrlMd5(s_path);
            CacheFile cf = new CacheFile();
            foreach (string s_table in new string[] { "user_class", "user_content" })
            {
                // Saved HTML is used only when the request has no query string, and classes are
                // checked before contents; CompleteRequest skips the rest of the pipeline.
                if (context.Request.QueryString.Count == 0 && File.Exists(cf.GetPath(s_table, s_md5)))
                {
                    context.Response.ContentType = "text/html";
                    context.Response.TransmitFile(cf.GetPath(s_table, s_md5));
                    context.ApplicationInstance.CompleteRequest();
                    return;
                }
            }
            string s_query = context.Request.Url.Query.TrimStart('?');
            // Otherwise /class.aspx receives the path hash and any original parameters, e.g.
            // /news/a.html?page=2 becomes /class.aspx?md5=(hash of /news/a.html)&page=2.
            context.RewritePath("/class.aspx", "", "md5=" + s_md5 + (s_query == "" ? "" : "&" + s_query));
        }
    }
}
