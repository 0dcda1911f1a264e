/*
 * Manages static HTML copies of pages under /html/<table>/<md5>.html, each with a twin under
 * /html/404/, and reports the keyword density of a saved page.
 */
using System;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace WebCode
{
    /// 静态页面文件
    public class CacheFile
    {
        public string GetBasePath()
        {
            return function.MapPath("/");
        }

        public string GetPath(string s_table, string s_md5)
        {
            return function.MapPath("/html/" + s_table.ToLower() + "/" + s_md5 + ".html");
        }

        public string Get404Path(string s_table, string s_md5)
        {
            return function.MapPath("/html/404/" + s_table.ToLower() + "/" + s_md5 + ".html");
        }

        /// <summary>
        /// s_path is site-relative; the page fetched from s_url is saved as UTF-8, creating missing
        /// folders.
        /// </summary>
        public void GetPageLocal(string s_path, string s_url)
        {
            s_path = function.MapPath(s_path);
            Directory.CreateDirectory(Path.GetDirectoryName(s_path));
            File.WriteAllText(s_path, function.GetPage(s_url), Encoding.UTF8);
        }

        public void DeleteFileByMd5(string s_table, string s_md5)
        {
            File.Delete(GetPath(s_table, s_md5));
            File.Delete(Get404Path(s_table, s_md5));
        }

        public void DeleteFileByUrl(string s_table, string s_url)
        {
            if (!string.IsNullOrEmpty(s_url))
            {
                // An empty URL deletes nothing; otherwise its hash picks the files.
                DeleteFileByMd5(s_table, function.GetUrlMd5(s_url));
            }
        }

        /// 关键词在页面文字中所占的百分比
        public string GetKeyDensity(string s_path, string s_tags)
        {
            // Script and style blocks go first, then tags, then all whitespace, so the denominator
            // counts only visible characters.
            string s_text = Regex.Replace(function.NoHTML(Regex.Replace(function.ReadPathText(function.MapPath(s_path)), "<(script|style)[^>]*>.*?</\\1>", "", RegexOptions.Singleline | RegexOptions.IgnoreCase)), @"\s", "");
            StringBuilder sb = new StringBuilder();
            foreach (string s_tag in s_tags.Split(','))
            {
                if (s_tag.Trim() != "" && s_text.Length > 0)
                {
                    int i_count = Regex.Matches(s_text, Regex.Escape(s_tag.Trim())).Count;
                    // Case-sensitive, non-overlapping matches: 4 hits of "SEO" in 200 characters
                    // give 4*3*100/200, written "SEO:6.00%".
                    sb.Append("," + s_tag.Trim() + ":" + (i_count * s_tag.Trim().Length * 100.0 / s_text.Length).ToString("0.00") + "%");
                }
            }
            // Drops the leading comma; an empty page or tag list gives an empty string.
            return sb.Length > 0 ? sb.ToString(1, sb.Length - 1) : "";
        }
    }
}
