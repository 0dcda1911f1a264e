/*
 * Base page classes: Base gives pages the shared DataSet, request-parameter and site-name helpers,
 * and adminBase adds an admin-session gate plus helpers for deleting classes, scoring, tips and
 * keeping Sys_InnerLink in step with content. HaveLink and AddLink work as a pair: HaveLink halts
 * a save with a confirm prompt when a keyword already points elsewhere, and the prompt resubmits
 * with chklink set to replace.
 */
using System;
using System.Configuration;
using System.Data;
using System.Text.RegularExpressions;
using System.Web;

namespace WebCode
{
    public class Base : System.Web.UI.Page
    {
        protected DataSet ds = DataSet.GetInstance();
        protected Table table;
        protected int i_page = 1;
        protected Translate ts = new Translate();

        public string Para(string s_name)
        {
            return function.GetPara(s_name);
        }

        public string Now()
        {
            return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
        }

        public string WebName()
        {
            return SEO.GetInstance().Get("WebName");
        }

        /// 当前参数，去掉指定的参数
        public string GetParameter(string s_no)
        {
            System.Collections.Generic.List<string> qs = new System.Collections.Generic.List<string>();
            foreach (string s_key in Request.QueryString.AllKeys)
            {
                // Keys match case-insensitively and null keys (bare values with no '=') are
                // skipped; values are URL-encoded but keys are not, so GetParameter("page") on
                // ?Page=2&q=a b gives q=a+b.
                if (s_key != null && !s_key.Equals(s_no, StringComparison.OrdinalIgnoreCase))
                {
                    qs.Add(s_key + "=" + HttpUtility.UrlEncode(Request.QueryString[s_key]));
                }
            }
            return string.Join("&", qs.ToArray());
        }
    }

    public class AdminInfo
    {
        public int Id;
        public string Name;
        public string Popedom;
    }

    public class adminBase : Base
    {
        protected AdminInfo ainfo;
        protected SysAdminLog sal = SysAdminLog.GetInstance();

        protected override void OnPreInit(EventArgs e)
        {
            // A request to any page deriving from adminBase without an AdminInfo in session is
            // sent to /admin/default.aspx before the page lifecycle continues.
            ainfo = Session["AdminData"] as AdminInfo;
            if (ainfo == null)
            {
                Response.Redirect("/admin/default.aspx");
                Response.End();
            }
            base.OnPreInit(e);
        }

        protected void AddMustDo(int i_score)
        {
            // Only when the MustDo app setting is exactly "1": adds i_score to the number stored
            // in the MustDo row of sys_data.
            if (ConfigurationManager.AppSettings["MustDo"] == "1")
            {
                ds.ExecuteSQL("update sys_data set D_Content=? where D_Type='MustDo'", function.GetNumber(function.GetSysData("MustDo")) + i_score);
            }
        }

        protected void ScriptReturnPage()
        {
            function.RunScript("parent.ReturnPage();");
        }

        protected void ScriptLocationReload()
        {
            function.RunScript("parent.location.reload();");
        }

        protected void DeleteClass()
        {
            CacheFile cf = new CacheFile();
            // itemid carries the checked ids, comma-separated; ids whose row reads an empty C_ID
            // are skipped.
            foreach (string s_id in Para("itemid").Split(','))
            {
                Table t = new Table("User_Class", s_id);
                if (t["C_ID"] != "")
                {
                    cf.DeleteFileByMd5("user_class", t["C_URLMd5"]);
                    ds.ExecuteSQL("delete from User_Class where C_ID=?", t["C_ID"]);
                    sal.AddLog("2", "删除栏目“" + t["C_Name"] + "”。");
                }
            }
            // The class cache is rebuilt once after all deletions, then the parent window reloads.
            UserClass.GetInstance().Initialize();
            ScriptLocationReload();
        }

        protected string GetTip(string s_code)
        {
            return ds.GetDataString("select T_Content from Sys_Tip where T_Code=?", "@T_Content@", s_code);
        }

        /// 检查内链关键词是否已指向别的地址
        protected void HaveLink(string s_id, string s_link, string s_url, string s_title)
        {
            foreach (string s_name in s_link.Split(','))
            {
                // A conflict is a row with the same name whose URL differs from the lowercased
                // s_url and whose id is not s_id.
                if (s_name.Trim() != "" && ds.IsExist("select I_ID from Sys_InnerLink where I_Name=? and I_URL<>? and I_ID<>?", s_name.Trim(), s_url.ToLower(), function.GetNumber(s_id)))
                {
                    // Only the first conflicting keyword prompts; confirming sets chklink to
                    // replace and resubmits the parent form, while Response.End stops the current
                    // save.
                    function.RunScript("if(confirm('内链“" + HttpUtility.JavaScriptStringEncode(s_name) + "”已经存在，是否替换？')){var f=parent.document.forms[0];f.chklink.value='replace';f.submit();}");
                    Response.End();
                }
            }
        }

        protected void AddLink(string s_link, string s_url, string s_title)
        {
            foreach (string s_name in s_link.Split(','))
            {
                if (s_name.Trim() != "")
                {
                    AddLink("", s_name.Trim(), s_url, s_title, true);
                }
            }
            SysInnerLink.GetInstance().Initialize();
        }

        /// 同名的其它内链被替换，b_add 时新增这一条
        protected void AddLink(string s_id, string s_name, string s_url, string s_title, bool b_add)
        {
            // Every other row with this name is removed first, so one keyword maps to one URL; the
            // row whose id is s_id stays.
            ds.ExecuteSQL("delete from Sys_InnerLink where I_Name=? and I_ID<>?", s_name, function.GetNumber(s_id));
            if (b_add && !ds.IsExist("select I_ID from Sys_InnerLink where I_Name=?", s_name))
            {
                // URLs are stored lowercased, matching the lowercased comparison in HaveLink.
                ds.ExecuteSQL("insert into Sys_InnerLink (I_Name,I_URL,I_Title) values (?,?,?)", s_name, s_url.ToLower(), s_title);
            }
        }
    }
}
