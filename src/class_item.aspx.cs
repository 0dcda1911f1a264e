/*
 * Saves a posted class when formdo is "item", then always ends the response. It rejects a URL
 * whose MD5 belongs to another class and lets formdo.aspx write the posted fields. It then reloads
 * the row and finishes the URL, order and URL MD5. Finally it rebuilds the cached page, stores the
 * keyword density, adds the link and reinitializes the UserClass list.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using WebCode;

public partial class admin_class_classitem : adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            string s_id = Para("OperateTable_ID");
            // If DeleteClass returns true, the request stops before anything is saved.
            if (Encrypt.GetInstance().DeleteClass())
            {
                Response.End();
            }
            // The c_id<> clause keeps a class from clashing with its own URL when edited.
            if (ds.IsExist(" select c_id from User_class where C_URLMd5='" + function.GetUrlMd5(Para("C_Url")) + "' and c_id<>" + function.GetNumber(s_id)))
            {
                function.Alert("路径“" + Para("C_Url") + "”有重复！");
                Response.End();
            }
            if (Para("chklink") != "replace")
            {
                HaveLink("0", Para("C_Link"), Para("C_Url"), Para("C_Title"));
            }
            CacheFile cf = new CacheFile();
            // preserveForm is true, so formdo.aspx sees the same posted fields and writes the row
            // that this method then reads back.
            Server.Execute("/admin/formdo.aspx", true);
            if (string.IsNullOrEmpty(s_id))
            {
                table = new WebCode.Table("User_Class");
                // A new class takes the table's highest id, so this relies on the row just
                // inserted having the largest id.
                s_id = table.MaxId();

                AddMustDo(3);
                sal.AddLog("1", "增加栏目“" + this.Para("C_Title") + "”。");
            }
            else
            {
                table = new WebCode.Table("User_Class", s_id);
                sal.AddLog("3", "修改栏目“" + this.Para("C_Title") + "”。");
            }
            // Example: "/News/@c_id@.html" with id 12 becomes "/news/12.html", and the MD5 is then
            // computed from this final URL.
            string s_urlPath = table["C_Url"].Replace("@c_id@", s_id);
            table["C_Url"] = s_urlPath.ToLower();
            // An order of "0" counts as unset and is given the next order under the parent.
            if (table["C_Order"] == "0")
            {
                table["C_Order"] = uc.GetOrder(table["C_ParentID"]);
            }
            table["C_URLMd5"] = function.GetUrlMd5(table["C_Url"]);
            // The cache for the old URL posted as CUrl is removed before the new page is built.
            cf.DeleteFileByUrl("user_class", Para("CUrl"));
            string s_path = "";
            table["C_Repeat"] = Para("C_Repeat");
            if (table["C_Repeat"] == "1")
            {
                s_path = cf.Get404Path("user_class", table["C_URLMd5"]);
            }
            else
            {
                s_path = cf.GetPath("user_class", table["C_URLMd5"]);
            }
            // The class page is fetched from this server into the cache path; the timer value
            // makes each fetch URL differ.
            cf.GetPageLocal(s_path, "http://" + Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + "/class.aspx?id=" + s_id + "&timer=" + Now());
            table["C_Density"] = cf.GetKeyDensity(s_path, table["C_Tags"].Replace("\"", ""));
            table.Update();
            AddLink(table["C_Link"], table["C_Url"], table["C_Alias"]);

            UserClass uclass=UserClass.GetInstance();
            // Runs after Update so the class list reloads the saved values.
            uclass.Initialize();
            Response.End();
        }
    }
    protected UserContent uc = UserContent.GetInstance();
}
