/*
 * Base for front-end template pages. Before load it records spider visits and visits referred by a
 * search keyword, and at render time it buffers the whole page output through ts.TranslateAll.
 * ShowTemplate picks a template id and runs the generated /template/html/{id}.aspx page through
 * Server.Execute. TemplateModify writes or deletes those generated pages when template records
 * change. The content helpers build paged lists with a numeric pager, split an article into pages,
 * and crop and cache zoomed images.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;

namespace WebCode
{
    public class contentPT : Base
    {
        /// <summary>
        /// These are the page classes for generated templates, chosen in TemplateModify by type %
        /// 10 % 5: type 12 and type 7 both give "_class".
        /// </summary>
        private static readonly string[] arr_pages = { "_Default", "content", "_class", "search", "compare" };
        protected Language lang = new Language();
        protected int i_count;

        protected override void OnPreLoad(EventArgs e)
        {
            base.OnPreLoad(e);
            // A page run inside another page through Server.Execute, as ShowTemplate does, is not
            // the request's handler, so a visit is logged only once; operate.aspx is never logged.
            if (Context.Handler != this || Request.Path.StartsWith("/operate.aspx", StringComparison.OrdinalIgnoreCase))
            {
                return;
            }
            if (function.GetBot())
            {
                ds.ExecuteSQL("insert into Sys_Spider (D_Time,D_Bot,D_Url,D_IP) values (?,?,?,?)", Now(), Request.UserAgent, Request.RawUrl, Request.UserHostAddress);
            }
            else if (GetReferrerKey() != "")
            {
                ds.ExecuteSQL("insert into Sys_VisitedReport (V_Date,V_Key,V_Engine,V_Referrer,V_Url,V_IP,V_Session) values (?,?,?,?,?,?,?)",
                    Now(), GetReferrerKey(), Request.UrlReferrer.Host, Request.UrlReferrer.ToString(), Request.RawUrl, Request.UserHostAddress, Session.SessionID);
            }
        }

        /// 模板输出前翻译 @@...@@
        protected override void Render(HtmlTextWriter writer)
        {
            StringWriter sw = new StringWriter();
            base.Render(new HtmlTextWriter(sw));
            writer.Write(ts.TranslateAll(sw.ToString()));
        }

        /// 搜索引擎来路的关键词
        public string GetReferrerKey()
        {
            if (Request.UrlReferrer == null)
            {
                return "";
            }
            // Names are tried in order and the first non-empty value wins: for a referrer query
            // ?wd=&q=shoes the empty wd is skipped and "shoes" is returned.
            foreach (string s_name in new string[] { "wd", "q", "word", "keyword", "query" })
            {
                string s_key = function.GetUrlPara(Request.UrlReferrer.Query, s_name);
                if (s_key != "")
                {
                    return s_key;
                }
            }
            return "";
        }

        /// 按模板类型执行模板页
        public string ShowTemplate(int i_type)
        {
            // The template is chosen in this order: the record's C_Template; for type 1 without
            // one, the C_CTemplate of its class (C_CID); and if that id is not in User_Template,
            // the lowest T_ID of the requested type.
            string s_id = table == null ? "" : table["C_Template"];
            if (function.GetNumber(s_id) == 0 && i_type == 1)
            {
                s_id = ds.GetDataString("select C_CTemplate from User_Class where C_ID=?", "@C_CTemplate@", function.GetNumber(table["C_CID"]));
            }
            if (!ds.IsExist("select T_ID from User_Template where T_ID=?", function.GetNumber(s_id)))
            {
                s_id = ds.GetDataString("select top 1 T_ID from User_Template where T_Type=? order by T_ID", "@T_ID@", i_type);
            }
            StringWriter sw = new StringWriter();
            Server.Execute("/template/html/" + function.GetNumber(s_id) + ".aspx", sw, true);
            return sw.ToString();
        }

        /// 模板记录变更后同步模板页：0 保存，1 删除
        public void TemplateModify(int i_do, string s_id, string s_type, string s_path)
        {
            if (string.IsNullOrEmpty(s_id))
            {
                s_id = new Table("User_Template").MaxId();
            }
            string s_page = "/template/html/" + function.GetNumber(s_id) + ".aspx";
            Table t = new Table("User_Template", s_id);
            // A delete removes the generated page only once the record is gone; if the row still
            // exists, the page is rebuilt from it.
            if (i_do == 1 && t["T_ID"] == "")
            {
                File.Delete(function.MapPath(s_page));
                return;
            }
            if (string.IsNullOrEmpty(s_path))
            {
                s_path = t["T_Path"];
            }
            string s_class = arr_pages[function.GetNumber(s_type) % 10 % arr_pages.Length];
            // The generated page is a Page directive inheriting the chosen class, followed by the
            // stored HTML; e.g. template 8 of type 2 becomes /template/html/8.aspx inheriting
            // "_class".
            function.WriteText(s_page, "<%@ Page Language=\"C#\" Inherits=\"" + s_class + "\" %>" + function.ReadText("/template/html/" + s_path));
        }

        public string GetPageUrl(string s_url)
        {
            return s_url + "?pagesize=" + Para("pagesize") + "&ord=" + HttpUtility.UrlEncode(Para("ord")) + "&pagenow=@pagenumber@";
        }

        public string GetChildIdList(string s_id)
        {
            return UserClass.GetInstance().GetChildIdList(function.GetNumber(s_id));
        }

        /// 分类下的内容分页列表
        public string GetContentList(string s_cid, string s_order, int i_size, string s_template)
        {
            if (i_size <= 0)
            {
                i_size = 5;
            }
            // The child id list is cut down to digits and commas before it goes into the SQL, and
            // only rows with status 1 or 2 are counted.
            string s_where = " from User_Content where C_Status in (1,2) and C_CID in (" + Regex.Replace(GetChildIdList(s_cid), @"[^\d,]", "") + ")";
            i_count = function.GetNumber(ds.GetDataString("select count(*) as cnt" + s_where, "@cnt@"));
            // Clamps the current page to the page range: 23 rows at size 5 give 5 pages, so page 9
            // shows page 5. With no rows the range is 0, so the page becomes 1.
            i_page = Math.Max(1, Math.Min(i_page, function.Ceil((double)i_count / i_size)));
            OleDbConnection conn = ds.GetConnetion();
            System.Data.DataSet set = new System.Data.DataSet();
            set.Tables.Add("LIST");
            try
            {
                // The sort text keeps only word characters, spaces and commas, and the adapter
                // skips (page - 1) * size rows and takes size rows. A failing query is logged and
                // leaves LIST empty, so only the pager is returned.
                new OleDbDataAdapter("select *" + s_where + " order by " + Regex.Replace(s_order, @"[^\w ,]", ""), conn).Fill(set, (i_page - 1) * i_size, i_size, "LIST");
            }
            catch (Exception ex)
            {
                TempLog.GetLogger("contentPT").WriteLog(s_order + " | error=" + ex.Message);
            }
            conn.Close();
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            foreach (DataRow row in set.Tables["LIST"].Rows)
            {
                string s_row = s_template;
                foreach (DataColumn col in row.Table.Columns)
                {
                    // Each @column@ marker is replaced without regard to case; dollar signs are
                    // doubled because Regex.Replace reads them as group references.
                    s_row = Regex.Replace(s_row, "@" + col.ColumnName + "@", row[col].ToString().Replace("$", "$$"), RegexOptions.IgnoreCase);
                }
                sb.Append(s_row);
            }
            return sb.ToString() + "<div class=\"page\">" + function.GetNumberPage(GetPageUrl(table == null ? Request.RawUrl.Split('?')[0] : table["C_Url"]), i_page, function.Ceil((double)i_count / i_size)) + "</div>";
        }

        /// 内容按 #page# 分页，显示第 page 页
        public string GetContentPage()
        {
            string[] arr = Regex.Split(table["C_Content"], "#page#");
            // The page number is clamped to the number of parts: with 3 parts, page=7 shows part 3
            // and a missing page shows part 1.
            int i_part = Math.Min(Math.Max(function.GetNumber(Para("page")), 1), arr.Length);
            string s_url = table["C_Url"].Replace("@c_id@", table["C_ID"]) + "?page=@pagenumber@";
            return SysInnerLink.GetInstance().ReplaceInnerUrl(arr[i_part - 1], true) + "<div class=\"page\">" + function.GetNumberPage(s_url, i_part, arr.Length) + "</div>";
        }

        public string ShowMenu()
        {
            return Menu.GetInstance().ShowMenu();
        }

        /// 上传图片的放大图，可截取 (x,y,w,h) 后缩放到宽 i_size
        public void ShowZoomPicture(string s_name, int i_size, int i_x, int i_y, int i_w, int i_h)
        {
            s_name = Path.GetFileName(s_name);
            // The cache name holds every argument, e.g. a.png at size 200 cut at 10,10,100,50 is
            // saved as /upload/zoom/a/200_10_10_100_50.jpg, and later calls send that file.
            string s_cache = function.MapPath("/upload/zoom/" + Path.GetFileNameWithoutExtension(s_name) + "/" + i_size + "_" + i_x + "_" + i_y + "_" + i_w + "_" + i_h + ".jpg");
            if (!File.Exists(s_cache))
            {
                using (Image img = Image.FromFile(function.MapPath("/upload/image/" + s_name)))
                {
                    // A cut is used only when both its width and height are positive. The output
                    // width is i_size, or the cut width when i_size is not positive, and height
                    // keeps the ratio, so a 100x50 cut at size 200 is drawn at 200x100.
                    Rectangle rect = i_w > 0 && i_h > 0 ? new Rectangle(i_x, i_y, i_w, i_h) : new Rectangle(0, 0, img.Width, img.Height);
                    int i_width = i_size > 0 ? i_size : rect.Width;
                    using (Bitmap bmp = new Bitmap(i_width, Math.Max(1, rect.Height * i_width / rect.Width)))
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.DrawImage(img, new Rectangle(0, 0, bmp.Width, bmp.Height), rect, GraphicsUnit.Pixel);
                        Directory.CreateDirectory(Path.GetDirectoryName(s_cache));
                        bmp.Save(s_cache, ImageFormat.Jpeg);
                    }
                }
            }
            Response.ContentType = "image/jpeg";
            Response.WriteFile(s_cache);
        }
    }

    public class searchPT : contentPT
    {
        protected string s_key = "";
        protected string s_id = "";
        protected int i_type;
        protected int i_size = 10;
    }

    public class Language
    {
        public string this[string s_text]
        {
            get { return s_text; }
        }
    }
}
