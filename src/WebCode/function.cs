/*
 * Static helpers shared by the site, covering request parameters, lenient number and date parsing,
 * and mapping virtual paths onto the application folder for UTF-8 file reads and writes. Others
 * handle MD5 hashing, HTML and script text, a numeric pager, a 404 response and a check-code
 * image. Helpers that use Context read HttpContext.Current, so they need a running request.
 * URLRewriter uses the URL hash from GetUrlMd5 to find classes and contents.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;

namespace WebCode
{
    public class function
    {
        private static HttpContext Context
        {
            get { return HttpContext.Current; }
        }

        public static string GetPara(string s_name)
        {
            // The query string is checked before the form; a name found in neither gives "", never
            // null.
            return Context.Request.QueryString[s_name] ?? Context.Request.Form[s_name] ?? "";
        }

        public static int GetNumber(object o_value)
        {
            int i_value;
            // Null, or text that is not a whole int such as "12.5", "abc" or a value past int
            // range, gives 0; spaces around the value are ignored.
            if (o_value == null || !int.TryParse(o_value.ToString().Trim(), out i_value))
            {
                return 0;
            }
            return i_value;
        }

        public static string GetRequest(object o_value)
        {
            return o_value == null ? "" : o_value.ToString();
        }

        public static int Ceil(double d_value)
        {
            // Rounds up, as page counts need: 23 rows / 5 = 4.6 gives 5.
            return (int)Math.Ceiling(d_value);
        }

        public static string GetSysData(string s_type)
        {
            return DataSet.GetInstance().GetDataString("select D_Content from sys_data where D_Type=?", "@D_Content@", s_type);
        }

        public static string GetConfigValue(string s_key)
        {
            return ConfigurationManager.AppSettings[s_key] ?? "";
        }

        public static string MapPath(string s_path)
        {
            string s_root = HttpRuntime.AppDomainAppPath.TrimEnd('/', '\\');
            s_path = s_path.Replace('\\', '/');
            // A path already under the root is returned as is; otherwise leading ~ and / are
            // removed, so "~/upload/a.jpg" and "/upload/a.jpg" both map to root/upload/a.jpg.
            return s_path.StartsWith(s_root) ? s_path : s_root + "/" + s_path.TrimStart('~', '/');
        }

        public static string ReadPathText(string s_path)
        {
            // A missing file reads as "" instead of throwing.
            return File.Exists(s_path) ? File.ReadAllText(s_path, Encoding.UTF8) : "";
        }

        public static string ReadText(string s_file)
        {
            return ReadPathText(MapPath(s_file));
        }

        public static void WriteText(string s_file, string s_text)
        {
            string s_path = MapPath(s_file);
            // Missing parent folders are created first, so callers can write into new folders.
            Directory.CreateDirectory(Path.GetDirectoryName(s_path));
            File.WriteAllText(s_path, s_text, Encoding.UTF8);
        }

        /// 路径是否在目录 s_dir 之内
        public static bool InFolder(string s_path, string s_dir)
        {
            // Both paths are made full, which resolves "..", and the folder gets a trailing
            // separator, so /upload2/a is not inside /upload and a folder is not inside itself.
            return Path.GetFullPath(MapPath(s_path)).TrimEnd('/', '\\').StartsWith(Path.GetFullPath(MapPath(s_dir)).TrimEnd('/', '\\') + Path.DirectorySeparatorChar);
        }

        public static void DeleteFiles(string s_dir, string s_pattern)
        {
            foreach (string s_file in Directory.GetFiles(MapPath(s_dir), s_pattern))
            {
                File.Delete(s_file);
            }
        }

        public static void RemoveDirectory(string s_dir)
        {
            s_dir = MapPath(s_dir);
            if (Directory.Exists(s_dir))
            {
                Directory.Delete(s_dir, true);
            }
        }

        public static string GetMd5(string s_in)
        {
            using (MD5 md5 = MD5.Create())
            {
                // Gives 32 lowercase hex digits, with BitConverter's dashes removed.
                return BitConverter.ToString(md5.ComputeHash(Encoding.UTF8.GetBytes(s_in))).Replace("-", "").ToLower();
            }
        }

        public static string GetUrlMd5(string s_url)
        {
            // Trimming and lower-casing first make /News/A.html and /news/a.html give the same
            // hash.
            return GetMd5((s_url ?? "").Trim().ToLower());
        }

        public static string GetPage(string s_url)
        {
            try
            {
                using (WebClient wc = new WebClient())
                {
                    wc.Encoding = Encoding.UTF8;
                    return wc.DownloadString(s_url);
                }
            }
            catch (Exception ex)
            {
                // Any download failure is logged and returns "", so callers cannot tell an error
                // from an empty page.
                TempLog.GetLogger("function").WriteLog("GetPage " + s_url + " | error=" + ex.Message);
                return "";
            }
        }

        public static void RunScript(string s_script)
        {
            Context.Response.Write("<script type=\"text/javascript\">" + s_script + "</script>");
        }

        public static void Alert(string s_msg)
        {
            // JavaScriptStringEncode keeps quotes and line breaks in the message from ending the
            // script string.
            RunScript("alert('" + HttpUtility.JavaScriptStringEncode(s_msg) + "');");
        }

        public static string GetSafeString(string s_in)
        {
            return (s_in ?? "").Replace("'", "''");
        }

        public static DateTime GetDateTime(string s_in)
        {
            DateTime d_value;
            // Unparsable text gives DateTime.MinValue, which GetDate and GetTime replace with the
            // current time.
            return DateTime.TryParse(s_in, out d_value) ? d_value : DateTime.MinValue;
        }

        public static string GetDate(string s_in)
        {
            DateTime d_value = GetDateTime(s_in);
            return (d_value == DateTime.MinValue ? DateTime.Now : d_value).ToString("yyyy-MM-dd");
        }

        public static string GetTime(string s_in)
        {
            DateTime d_value = GetDateTime(s_in);
            return (d_value == DateTime.MinValue ? DateTime.Now : d_value).ToString("yyyy-MM-dd HH:mm:ss");
        }

        public static string GetLimitChar(string s_in, int i_len)
        {
            return s_in.Length > i_len ? s_in.Substring(0, i_len) : s_in;
        }

        public static string NoHTML(string s_in)
        {
            return Regex.Replace(Regex.Replace(s_in ?? "", "<[^>]*>", ""), "&nbsp;", " ").Trim();
        }

        /// 只替换HTML标签以外的文字
        public static string ReplaceHTML(string s_in, string s_pattern, string s_replace, int i_count)
        {
            StringBuilder sb = new StringBuilder();
            // The capture group keeps each tag as its own part, and i_count caps replacements
            // across all text parts. With a limit of 2 and one match in each of three text runs,
            // the third run is left alone.
            foreach (string s_part in Regex.Split(s_in, "(<[^>]*>)"))
            {
                if (s_part.StartsWith("<") || i_count <= 0)
                {
                    sb.Append(s_part);
                    continue;
                }
                int i_done = 0;
                sb.Append(new Regex(s_pattern).Replace(s_part, m => { i_done++; return s_replace; }, i_count));
                i_count -= i_done;
            }
            return sb.ToString();
        }

        public static string GetTemplateHTML(int i_id)
        {
            return ReadText("/template/html/" + DataSet.GetInstance().GetDataString("select T_Path from User_Template where T_ID=?", "@T_Path@", i_id));
        }

        public static string DocumentWrite(string s_in)
        {
            return "document.write(\"" + s_in.Replace("\"", "\\\"") + "\");";
        }

        public static string GetHTMLJS(string s_file)
        {
            // Line breaks become \r\n and \n escapes, and DocumentWrite escapes double quotes, so
            // the file fits into one script string literal.
            return DocumentWrite(ReadText(s_file).Replace("\r\n", "\\r\\n").Replace("\n", "\\n"));
        }

        public static string GetUrlPara(string s_url, string s_name)
        {
            // Takes the first matching parameter, comparing the name without case, and URL-decodes
            // its value; a missing one gives "".
            Match m = Regex.Match(s_url ?? "", "[?&]" + Regex.Escape(s_name) + "=(?<value>[^&]*)", RegexOptions.IgnoreCase);
            return HttpUtility.UrlDecode(m.Groups["value"].Value);
        }

        public static bool GetBot()
        {
            return Regex.IsMatch(Context.Request.UserAgent ?? "", "bot|spider|slurp|crawler", RegexOptions.IgnoreCase);
        }

        public static string GetNumberPage(string s_url, int i_page, int i_count)
        {
            // There is no pager for one page or none. Otherwise it shows up to five numbers either
            // side of the current one, which is bold; e.g. page 8 of 20 shows 3 to 13 with
            // previous and next links.
            if (i_count <= 1)
            {
                return "";
            }
            StringBuilder sb = new StringBuilder();
            if (i_page > 1)
            {
                sb.Append("<a href=\"" + s_url.Replace("@pagenumber@", (i_page - 1).ToString()) + "\">上一页</a> ");
            }
            for (int i = Math.Max(1, i_page - 5); i <= Math.Min(i_count, i_page + 5); i++)
            {
                sb.Append(i == i_page ? "<b>" + i + "</b> " : "<a href=\"" + s_url.Replace("@pagenumber@", i.ToString()) + "\">" + i + "</a> ");
            }
            if (i_page < i_count)
            {
                sb.Append("<a href=\"" + s_url.Replace("@pagenumber@", (i_page + 1).ToString()) + "\">下一页</a>");
            }
            return sb.ToString();
        }

        public static void NoFind()
        {
            HttpResponse response = Context.Response;
            // Clears buffered output, runs the 404 page into the response, and ends the request so
            // nothing after the call runs.
            response.Clear();
            response.StatusCode = 404;
            Context.Server.Execute("/operate.aspx?sel=404");
            response.End();
        }

        public static void BuildCheckCode()
        {
            // A four-digit code from 1000 to 9999 is kept in the session for later comparison and
            // drawn into a 60x22 PNG.
            string s_code = new Random().Next(1000, 10000).ToString();
            Context.Session["CheckCode"] = s_code;
            using (Bitmap bmp = new Bitmap(60, 22))
            using (Graphics g = Graphics.FromImage(bmp))
            using (Font font = new Font(FontFamily.GenericSansSerif, 12, FontStyle.Bold))
            using (MemoryStream ms = new MemoryStream())
            {
                g.Clear(Color.White);
                g.DrawString(s_code, font, Brushes.DarkBlue, 4, 2);
                bmp.Save(ms, ImageFormat.Png);
                Context.Response.ContentType = "image/png";
                Context.Response.BinaryWrite(ms.ToArray());
            }
        }
    }
}
