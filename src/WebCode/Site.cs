/*
 * Site-wide singletons that load database tables into memory and render parts of pages from them.
 * PublicClass.AutoRun reloads settings, categories, inner links, translation tables, URL rules and
 * quick-search keys, then rewrites every user template; Reset reloads only the first three. Each
 * loader fills a new collection and assigns it at the end, so readers see either the old data or
 * the new data. Other classes handle duplicate content, admin accounts and the admin action log.
 * Encrypt caches a registration check and reports whether the site's end date has passed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.Security;

namespace WebCode
{
    public class Encrypt
    {
        private static Encrypt instance = new Encrypt();
        /// <summary>
        /// Null means not yet checked. Initialize clears it so the next IsRegister call asks again.
        /// </summary>
        private bool? b_register;

        public static Encrypt GetInstance()
        {
            return instance;
        }

        public string GetMd5(string s_in)
        {
            return function.GetMd5(s_in);
        }

        public void Initialize()
        {
            b_register = null;
        }

        private bool IsRegister()
        {
            if (b_register == null)
            {
                // Uses the host of the current request, so the first check must run during a
                // request. The answer is then cached for every host until Initialize runs.
                b_register = LicenceServer.Confirm(HttpContext.Current.Request.Url.Host, function.GetSysData("WebID"));
            }
            return b_register.Value;
        }

        public bool IsFree()
        {
            return !IsRegister();
        }

        public void CheckRegister()
        {
            if (!IsRegister())
            {
                HttpContext.Current.Response.Write("<div class=\"register\">本网站“" + HttpContext.Current.Request.Url.Host + "”尚未注册，现为免费版。</div>");
            }
        }

        private bool IsEnd()
        {
            DateTime d_end = function.GetDateTime(function.GetSysData("EndDate"));
            // A date equal to DateTime.MinValue counts as no end date.
            if (d_end != DateTime.MinValue && d_end < DateTime.Now)
            {
                // Alerts with the end date and returns true, which DeleteClass and DeleteContent
                // pass on to their callers.
                function.Alert("网站已于" + d_end.ToString("yyyy-MM-dd") + "到期，不能再保存！");
                return true;
            }
            return false;
        }

        public bool DeleteClass()
        {
            return IsEnd();
        }

        public bool DeleteContent()
        {
            return IsEnd();
        }
    }

    public class PublicClass
    {
        private static PublicClass instance = new PublicClass();

        public static PublicClass GetInstance()
        {
            return instance;
        }

        /// 启动时载入各缓存并重写模板页
        public void AutoRun()
        {
            // Reset runs first, so settings, categories and inner links are loaded before the
            // templates below are rewritten.
            Reset();
            Translate.Initialize();
            URLRewriter.GetInstance().Initialize();
            SysFastResult.GetInstance().Initialize();
            contentPT cpt = new contentPT();
            foreach (string s_row in DataSet.GetInstance().GetDataList("select T_ID,T_Type from User_Template", "@T_ID@,@T_Type@"))
            {
                string[] arr = s_row.Split(',');
                cpt.TemplateModify(0, arr[0], arr[1], "");
            }
        }

        public void Reset()
        {
            SEO.GetInstance().Initialize();
            UserClass.GetInstance().Initialize();
            SysInnerLink.GetInstance().Initialize();
        }
    }

    /// 网站设置（sys_data）的缓存
    public class SEO
    {
        private static SEO instance = new SEO();
        private Dictionary<string, string> dic_data = new Dictionary<string, string>();

        public static SEO GetInstance()
        {
            return instance;
        }

        public void Initialize()
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            foreach (string s_row in DataSet.GetInstance().GetDataList("select D_Type,D_Content from sys_data", "@D_Type@\n@D_Content@"))
            {
                // Splits at the first newline only, so setting values may themselves contain
                // newlines.
                string[] arr = s_row.Split(new char[] { '\n' }, 2);
                dic[arr[0]] = arr[1];
            }
            // The dictionary is replaced whole, so lookups never see a partly filled one.
            dic_data = dic;
        }

        public string Get(string s_type)
        {
            string s_value;
            // Unknown setting names give an empty string.
            return dic_data.TryGetValue(s_type, out s_value) ? s_value : "";
        }
    }

    public class UserClass
    {
        private class ClassInfo
        {
            public int Id, ParentId;
            public string Name, Url;
        }

        private static UserClass instance = new UserClass();
        private List<ClassInfo> lst_class = new List<ClassInfo>();

        public static UserClass GetInstance()
        {
            return instance;
        }

        public void Initialize()
        {
            List<ClassInfo> list = new List<ClassInfo>();
            // Rows are sorted by C_Order, then C_ID, and that order carries through to menus and
            // lookups.
            System.Data.OleDb.OleDbDataReader dr = DataSet.GetInstance().GetDataReader("select C_ID,C_ParentID,C_Name,C_Url from User_Class order by C_Order,C_ID");
            while (dr.Read())
            {
                list.Add(new ClassInfo { Id = dr.GetInt32(0), ParentId = dr.GetInt32(1), Name = dr.GetString(2), Url = dr.GetString(3) });
            }
            dr.Close();
            lst_class = list;
        }

        /// 从顶级到该分类的路径
        public string GetPathString(string s_id, string s_template)
        {
            List<ClassInfo> path = new List<ClassInfo>();
            // Walks from the given category up through its parents, inserting each at the front so
            // the list runs from the top down. The Contains check stops on a parent cycle, and a
            // missing parent ends the walk.
            ClassInfo ci = lst_class.Find(c => c.Id == function.GetNumber(s_id));
            while (ci != null && !path.Contains(ci))
            {
                path.Insert(0, ci);
                ClassInfo parent = ci;
                ci = lst_class.Find(c => c.Id == parent.ParentId);
            }
            List<string> links = new List<string>();
            for (int i = 0; i < path.Count; i++)
            {
                // @layer@ is the 1-based depth; e.g. the path A, B, C gives layers 1, 2 and 3,
                // joined by an HTML-escaped greater-than sign.
                links.Add(s_template.Replace("@id@", path[i].Id.ToString()).Replace("@layer@", (i + 1).ToString()).Replace("@name@", path[i].Name));
            }
            return string.Join(" &gt; ", links.ToArray());
        }

        public string GetChildIdList(int i_id)
        {
            List<int> ids = new List<int> { i_id };
            // Breadth-first: the list grows while it is scanned, so each newly added id has its
            // own children checked too, and the Contains guard stops cycles and duplicates. For
            // example, 1 with children 2 and 3, and 4 under 2, gives "1,2,3,4". The starting id is
            // always included.
            for (int i = 0; i < ids.Count; i++)
            {
                foreach (ClassInfo ci in lst_class.FindAll(c => c.ParentId == ids[i] && !ids.Contains(c.Id)))
                {
                    ids.Add(ci.Id);
                }
            }
            return string.Join(",", ids.ConvertAll(i => i.ToString()).ToArray());
        }

        public string GetMenu(string s_template)
        {
            StringBuilder sb = new StringBuilder();
            // Only top-level categories (parent 0) appear, in loaded order.
            foreach (ClassInfo ci in lst_class.FindAll(c => c.ParentId == 0))
            {
                sb.Append(s_template.Replace("@url@", ci.Url).Replace("@name@", ci.Name));
            }
            return sb.ToString();
        }
    }

    public class Menu
    {
        private static Menu instance = new Menu();

        public static Menu GetInstance()
        {
            return instance;
        }

        public string ShowMenu()
        {
            return "<ul class=\"menu\"><li><a href=\"/\">首页</a></li>" + UserClass.GetInstance().GetMenu("<li><a href=\"@url@\">@name@</a></li>") + "</ul>";
        }
    }

    public class UserContent
    {
        private static UserContent instance = new UserContent();
        private DataSet ds = DataSet.GetInstance();

        public static UserContent GetInstance()
        {
            return instance;
        }

        /// 同级分类的下一个排序号
        public string GetOrder(string s_parentId)
        {
            return (function.GetNumber(ds.GetDataString("select max(C_Order) as ord from User_Class where C_ParentID=?", "@ord@", function.GetNumber(s_parentId))) + 1).ToString();
        }

        public string GetRepeatMd5(string s_id, string s_content)
        {
            // The fingerprint ignores markup and all whitespace, so copies that differ only in
            // formatting or spacing hash the same. s_id is not used.
            return function.GetMd5(Regex.Replace(function.NoHTML(s_content), @"\s", ""));
        }

        public bool IsRepeatMd5(string s_id, string s_md5)
        {
            // The row itself is excluded, so a record is not reported as duplicating its own
            // stored hash.
            return ds.IsExist("select C_ID from User_Content where C_RepMd5=? and C_ID<>?", s_md5, function.GetNumber(s_id));
        }

        /// 保留本条，其它重复内容转为重复页
        public void OperateRepeat(string s_id, string s_md5)
        {
            ds.ExecuteSQL("update User_Content set C_Repeat=1 where C_RepMd5=? and C_ID<>?", s_md5, function.GetNumber(s_id));
        }

        public void DeleteContent(int i_id)
        {
            Table t = new Table("User_Content", i_id.ToString());
            // An empty id after loading means no such row, so nothing is deleted or logged.
            if (t["C_ID"] != "")
            {
                // The cache file keyed by the content's URL hash is removed before the row is
                // deleted.
                new CacheFile().DeleteFileByMd5("user_content", t["C_URLMd5"]);
                ds.ExecuteSQL("delete from User_Content where C_ID=?", i_id);
                SysAdminLog.GetInstance().AddLog("2", "删除内容“" + t["C_Title"] + "”。");
            }
        }
    }

    public class SysAdminLog
    {
        private static SysAdminLog instance = new SysAdminLog();

        public static SysAdminLog GetInstance()
        {
            return instance;
        }

        public void AddLog(string s_code, string s_content)
        {
            // With no admin in the session, the log entry records admin id 0.
            AdminInfo ai = HttpContext.Current.Session["AdminData"] as AdminInfo;
            DataSet.GetInstance().ExecuteSQL("insert into Sys_AdminLog (L_AID,L_Code,L_Content,L_Time) values (?,?,?,?)",
                ai == null ? 0 : ai.Id, function.GetNumber(s_code), s_content, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"));
        }
    }

    public class SysAdmin
    {
        /// 1 管理员编辑页，0 当前管理员修改自己的密码
        public void UpdateAdmin(int i_type)
        {
            AdminInfo ai = (AdminInfo)HttpContext.Current.Session["AdminData"];
            // Type 1 edits the record named by the OperateTable_ID parameter (empty for a new
            // admin). Type 0 edits the logged-in admin, so it needs an admin in the session.
            Table t = i_type == 1 ? new Table("Sys_Admin", function.GetPara("OperateTable_ID")) : new Table("Sys_Admin", ai.Id.ToString());
            // A blank password field leaves the hash loaded from the row unchanged.
            if (function.GetPara("A_Password") != "")
            {
                t["A_Password"] = FormsAuthentication.HashPasswordForStoringInConfigFile(function.GetPara("A_Password"), "MD5");
            }
            if (i_type == 1)
            {
                // Permissions become a 100-character string of '0's with a '1' at each checked
                // code, and codes outside 1..99 are ignored; e.g. chkpop "2,5" sets positions 2
                // and 5.
                char[] arr = new string('0', 100).ToCharArray();
                foreach (string s_code in function.GetPara("chkpop").Split(','))
                {
                    int i_code = function.GetNumber(s_code);
                    if (i_code > 0 && i_code < arr.Length)
                    {
                        arr[i_code] = '1';
                    }
                }
                t["A_Name"] = function.GetPara("A_Name");
                t["A_Popedom"] = new string(arr);
                t.AddOrUpdate();
                // Log code 1 is used when no id was posted (a new admin), and 3 for an edit.
                SysAdminLog.GetInstance().AddLog(function.GetPara("OperateTable_ID") == "" ? "1" : "3", "保存管理员“" + t["A_Name"] + "”。");
                function.RunScript("parent.ReturnPage();");
            }
            else
            {
                t.Update();
                SysAdminLog.GetInstance().AddLog("3", "修改密码。");
                function.Alert("密码修改成功！");
            }
        }
    }

    public class SysInnerLink
    {
        private static SysInnerLink instance = new SysInnerLink();
        private List<string[]> lst_link = new List<string[]>();

        public static SysInnerLink GetInstance()
        {
            return instance;
        }

        public void Initialize()
        {
            List<string[]> list = new List<string[]>();
            // Longest names come first, so a longer keyword is linked before a shorter keyword
            // contained in it can take its text.
            foreach (string s_row in DataSet.GetInstance().GetDataList("select I_Name,I_URL,I_Title from Sys_InnerLink order by length(I_Name) desc", "@I_Name@\n@I_URL@\n@I_Title@"))
            {
                list.Add(s_row.Split('\n'));
            }
            lst_link = list;
        }

        /// 正文中的内链关键词换成链接，b_once 时每个词只换第一次
        public string ReplaceInnerUrl(string s_html, bool b_once)
        {
            foreach (string[] link in lst_link)
            {
                if (link[0] == "")
                {
                    continue;
                }
                string s_link = "<a href=\"" + link[1] + "\" title=\"" + HttpUtility.HtmlAttributeEncode(link[2]) + "\">" + link[0] + "</a>";
                StringBuilder sb = new StringBuilder();
                // Replacements left for this keyword: 1 when b_once is set, otherwise effectively
                // unlimited. The budget is shared across all text segments of the page.
                int i_left = b_once ? 1 : int.MaxValue;
                bool b_inLink = false;
                // Splitting on a captured tag pattern keeps tags as separate parts, so only the
                // text between tags is searched.
                foreach (string s_part in Regex.Split(s_html, "(<[^>]*>)"))
                {
                    if (s_part.StartsWith("<"))
                    {
                        // The inside-link state turns on at an opening a tag and stays on until a
                        // closing a tag. Text already inside a link, including links inserted for
                        // earlier keywords, is left alone.
                        b_inLink = Regex.IsMatch(s_part, "^<a[\\s>]", RegexOptions.IgnoreCase) || (b_inLink && !Regex.IsMatch(s_part, "^</a>", RegexOptions.IgnoreCase));
                        sb.Append(s_part);
                    }
                    else if (b_inLink || i_left <= 0)
                    {
                        sb.Append(s_part);
                    }
                    else
                    {
                        // The count argument caps replacements at the budget left, and the
                        // callback decrements i_left so later segments see the reduced budget.
                        sb.Append(new Regex(Regex.Escape(link[0])).Replace(s_part, m => { i_left--; return s_link; }, i_left));
                    }
                }
                s_html = sb.ToString();
            }
            return s_html;
        }
    }
}
