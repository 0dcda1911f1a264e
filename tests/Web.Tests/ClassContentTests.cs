/*
 * Exercises the admin class and content screens under /admin/class/, with one Site session per
 * test stored in the site field. Helpers build field lists whose defaults callers override through
 * Merge, post them to the item forms, and read the new id back from the matching list page. Each
 * test therefore creates its own classes and content before checking duplicates, static page
 * files, list moves, copies and batches, pickers and editor fields. Static pages are checked on
 * disk by the MD5 of their URL.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Web.Tests
{
    public class ClassContentTests
    {
        const string C = "/admin/class/";
        /// <summary>
        /// Each test sets this from Site.Admin before any helper runs; the helpers dereference it.
        /// </summary>
        Site site;

        Task<string> Get(string path) => site.Text(C + path);

        Task<string> Post(string path, params (string, string)[] fields) => site.Post(C + path, fields);

        /// <summary>
        /// True when html/&lt;table&gt;/&lt;lowercase hex MD5 of the URL's UTF-8
        /// bytes&gt;&lt;part&gt;.html exists; part is empty for page one and _2 for a second page.
        /// The URL itself is not lowercased here.
        /// </summary>
        static bool Html(string table, string url, string part = "") =>
            File.Exists(Path.Combine(Site.Dir, "html", table, Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(url))).ToLower() + part + ".html"));

        /// <summary>
        /// Reads N from a link page.aspx?id=N whose text is exactly title; gives an empty string
        /// when no link matches.
        /// </summary>
        static string Id(string html, string page, string title) => Regex.Match(html, page + @"\.aspx\?id=(\d+)"">" + Regex.Escape(title) + "<").Groups[1].Value;

        /// <summary>
        /// Keeps a's pairs whose names b lacks, then appends all of b, so b overrides defaults: a
        /// (C_Url,x) plus b (C_Url,y) sends only y. Repeated names inside b all stay.
        /// </summary>
        static (string, string)[] Merge((string, string)[] a, (string, string)[] b) => a.Where(x => !b.Any(y => y.Item1 == x.Item1)).Concat(b).ToArray();

        /// <summary>
        /// Callers add OperateTable_ID to edit an existing class instead of adding one.
        /// </summary>
        Task<string> SaveClass(params (string, string)[] more) => Post("classitem.aspx?formdo=item", Merge([("OperateTable", "User_Class")], more));

        async Task<string> NewClass(string pid, string name, params (string, string)[] more)
        {
            // The URL carries @c_id@, which saving replaces with the new id: class 42 named x gets
            // /x/42/.
            Assert.Contains("ReturnPage", await SaveClass(Merge([("C_ParentID", pid), ("C_Name", name), ("C_Url", "/" + name + "/@c_id@/")], more)));
            return Id(await Get("allclass.aspx"), "classitem", name);
        }

        /// <summary>
        /// Defaults publish the content (status 1) with its title as URL and body; with Repeat 0 a
        /// body already used elsewhere is answered with the repeat prompt instead of being saved.
        /// </summary>
        async Task<string> SaveContent(string cid, string title, params (string, string)[] more) =>
            await Post("contentitem.aspx?formdo=item", Merge([("OperateTable", "User_Content"), ("C_CID", cid), ("C_Title", title), ("C_Url", "/" + title + ".html"), ("C_Status", "1"), ("Repeat", "0"), ("C_Content", title)], more));

        async Task<string> NewContent(string cid, string title, params (string, string)[] more)
        {
            Assert.Contains("ReturnPage", await SaveContent(cid, title, more));
            // Looked up in its own class's list, so the title must appear there exactly.
            return Id(await Get("contentlist.aspx?cid=" + cid), "contentitem", title);
        }

        [Fact]
        public async Task ExpiredSiteStopsClassAndContentSaves()
        {
            site = await Site.Admin();
            // Writes sys_data row 5 through the shared form; a past date makes both class and
            // content saves answer with the expiry text, and the finally block writes it back
            // empty.
            Task<string> EndDate(string date) => site.Post("/admin/formdo.aspx?formdo=item", ("OperateTable", "sys_data"), ("OperateTable_ID", "5"), ("D_Content", date));
            await EndDate("2000-01-01");
            try
            {
                var name = Site.Unique("exp");
                Assert.Contains("到期", await SaveClass(("C_ParentID", "0"), ("C_Name", name), ("C_Url", "/" + name + "/")));
                Assert.Contains("到期", await SaveContent("0", name));
                Assert.DoesNotContain(name, await Get("allclass.aspx"));
            }
            finally
            {
                await EndDate("");
            }
        }

        [Fact]
        public async Task ClassItemSavesWithStaticPageAndEdits()
        {
            site = await Site.Admin();
            var name = Site.Unique("cls");
            // C_Order 0 is replaced on save by a positive number, and the editor shows each tag
            // with a percentage weight.
            var id = await NewClass("0", name, ("C_Tags", name), ("C_Order", "0"), ("C_Link", name));
            var url = "/" + name + "/" + id + "/";
            var item = await Get("classitem.aspx?id=" + id);
            Assert.Contains("value=\"" + url + "\"", item);
            Assert.Matches("name=\"C_Order\" size=\"4\" value=\"[1-9]", item);
            Assert.Matches(name + ":\\d+\\.\\d\\d%", item);
            // Saving writes the class's static page; the rename below removes the old file.
            Assert.True(Html("user_class", url));
            // The same URL is refused as a duplicate; a new URL with an already used C_Link asks
            // whether to replace.
            Assert.Contains("路径“" + url + "”有重复！", await SaveClass(("C_Url", url)));
            Assert.Contains("是否替换", await SaveClass(("C_Url", url + "x/"), ("C_Link", name)));
            // Editing with OperateTable_ID and the old URL in CUrl renames both class and path.
            Assert.Contains("ReturnPage", await SaveClass(("OperateTable_ID", id), ("C_Name", name + "b"), ("C_Url", url + "b/"), ("CUrl", url)));
            Assert.False(Html("user_class", url));
            Assert.Contains(name + "b", await Get("class_top.aspx?pid=" + id));
        }

        [Fact]
        public async Task ClassListMovesCopiesBatchesDeletes()
        {
            site = await Site.Admin();
            var top = await NewClass("0", Site.Unique("top"));
            var name = Site.Unique("sub");
            // The compare text has a closing tag with a space, which getcompare returns as a plain
            // </textarea>.
            var sub = await NewClass("0", name, ("C_Compare", "<textarea>a< /textarea>"));
            // Move puts sub under top; the reply refreshes top in the tree, and the class list,
            // all-classes page and tree each show the new parent.
            Assert.Contains("RefreshClass('" + top + "')", await Post("classlist.aspx?formdo=move&para=" + top, ("itemid", sub)));
            Assert.Contains("classitem.aspx?id=" + sub + "\"", await Get("classlist.aspx?pid=" + top));
            Assert.Contains("default.aspx?pid=" + top, Regex.Match(await Get("allclass.aspx"), "id=" + sub + "\">.*?</tr>").Value);
            Assert.Contains("pid=" + sub + "\"", await Get("classtree.aspx"));
            Assert.Equal("<textarea>a</textarea>", (await Get("getcompare.aspx?cid=" + sub)).Trim());
            // Copying sub into itself adds a child copy, found as the first class link under sub.
            await Post("classlist.aspx?formdo=copy&para=" + sub, ("itemid", sub));
            var copy = Regex.Match(await Get("classlist.aspx?pid=" + sub), @"classitem\.aspx\?id=(\d+)").Groups[1].Value;
            // Batch form type 2 offers template 3; the batch post then sets C_Template=3 on the
            // copy, and the list post deletes it.
            Assert.Contains("<option value=\"3\">", await Post("batchdo.aspx?type=2", ("OperateTable", "User_Class"), ("itemid", copy)));
            await Post("classlist.aspx?formdo=batch", ("itemid", copy), ("para", "C_Template=3"));
            Assert.Contains("C_Template.value = '3'", await Get("classitem.aspx?id=" + copy));
            await Post("classlist.aspx?formdo=list", ("itemid", copy));
            Assert.DoesNotContain("classitem.aspx?id=" + copy + "\"", await Get("classlist.aspx?pid=" + sub));
        }

        [Fact]
        public async Task GetInputFillsParaAndTips()
        {
            site = await Site.Admin();
            var code = Random.Shared.Next(100000, 999999) + "-" + Random.Shared.Next(100000, 999999);
            // Saves a tip under the random code so the upload file below can show it.
            await site.Post("/admin/formdo.aspx?formdo=item", ("OperateTable", "Sys_Tip"), ("T_Code", code), ("T_Content", "tip" + code));
            var file = Site.Unique("input") + ".html";
            Directory.CreateDirectory(Path.Combine(Site.Dir, "upload"));
            // getinput renders the file: Para("x") takes query x with its quote HTML-encoded, and
            // GetTip gives the saved tip text.
            File.WriteAllText(Path.Combine(Site.Dir, "upload", file), "<input value=\"Para(\"x\")\"><%=GetTip(\"" + code + "\")%>");
            Assert.Equal("<input value=\"5&quot;屏\">tip" + code, (await Get("getinput.aspx?x=5%22屏&fn=/upload/" + file)).Trim());
        }

        [Fact]
        public async Task ContentItemChecksAndWritesPages()
        {
            site = await Site.Admin();
            var cls = await NewClass("0", Site.Unique("cc"));
            var a = Site.Unique("ca");
            // #page# splits the body into two pages, written as the URL's file and its _2 file.
            var aid = await NewContent(cls, a, ("C_Content", a + " one#page#two"), ("C_Correlate", "0"));
            Assert.True(Html("user_content", "/" + a + ".html") && Html("user_content", "/" + a + ".html", "_2"));
            // Name and URL are checked for duplicates separately.
            Assert.Contains("名称“" + a + "”有重复！", await SaveContent(cls, a, ("C_Url", "/" + a + "x.html")));
            Assert.Contains("路径“/" + a + ".html”有重复！", await SaveContent(cls, a + "x", ("C_Url", "/" + a + ".html")));
            var b = Site.Unique("cb");
            // A body already used by a is answered with the repeat prompt while Repeat is 0;
            // Repeat 1 saves it.
            Assert.Contains("top.CheckRepeat()", await SaveContent(cls, b, ("C_Content", a + " one#page#two")));
            // Linking b to a through C_Correlate makes a's editor show b as linked, and the repeat
            // page lists a.
            var bid = await NewContent(cls, b, ("C_Content", a + " one#page#two"), ("Repeat", "1"), ("C_Correlate", aid + ",0"), ("CRelation", aid + ","));
            var item = await Get("contentitem.aspx?id=" + aid);
            Assert.Contains("name=\"C_Correlate\" value=\"" + bid + ",0\"", item);
            Assert.Contains(bid + "," + b + "|", item);
            Assert.Contains("contentitem.aspx?id=" + aid + "\"", await Get("repeat.aspx"));

            var other = await NewClass("0", Site.Unique("cs"));
            // A sync=1 copy follows b: its title gets a full-width space appended, and editing b's
            // body changes the copy's body too.
            await Post("contentlist.aspx?formdo=copy&sync=1&para=" + other, ("itemid", bid));
            var copy = Id(await Get("contentlist.aspx?cid=" + other), "contentitem", b + "　");
            await SaveContent(cls, b, ("OperateTable_ID", bid), ("C_Content", "new " + b));
            Assert.Contains("new " + b, await Get("contentitem.aspx?id=" + copy));
            // a's own stored C_Correlate still reads 0, although its editor shows the link to b.
            Assert.Equal("0", Site.Sql("select C_Correlate from User_Content where C_ID=" + aid));
        }

        [Fact]
        public async Task ContentListWithoutClassListsEveryContent()
        {
            site = await Site.Admin();
            var id = await NewContent(await NewClass("0", Site.Unique("ac")), Site.Unique("at"));
            var all = await Get("contentlist.aspx");
            // With no cid the list counts every row in User_Content.
            Assert.Contains("共 " + Site.Sql("select count(*) from User_Content") + " 条", all);
            Assert.Contains("contentitem.aspx?id=" + id + "\"", all);
        }

        [Fact]
        public async Task EditorFieldsSaveCompareValuesPriceAndNumber()
        {
            site = await Site.Admin();
            // The class compare names the fields; content compare values are keyed by those names,
            // and compare.aspx shows each value and the price with its unit.
            var cls = await NewClass("0", Site.Unique("ec"), ("C_Compare", "<name1>屏幕</name1><name2>屏幕</name2>"));
            var editor = await Get("contentitem.aspx?cid=" + cls);
            foreach (var n in new[] { "C_Compare", "C_Price", "C_Number" }) Assert.Contains("name=\"" + n + "\"", editor);
            var id = await NewContent(cls, Site.Unique("et"), ("C_Compare", "<屏幕>6寸</屏幕>"), ("C_Price", "100"), ("C_Number", "CN-@c_id@"));
            var cmp = await site.Text($"/compare.aspx?cid={cls}&compare={id}");
            Assert.Contains("&nbsp;6寸<", cmp);
            Assert.Contains("&nbsp;100元<", cmp);
            // A number search redirects to the content by id; @c_id@ in C_Number becomes the id,
            // so when it is the whole number the stored number equals the id.
            Assert.Equal($"/content.aspx?id={id}&number={id}", (await site.Get("/search.aspx?tp=5&wd=CN-" + id)).Headers.Location.ToString());
            id = await NewContent(cls, Site.Unique("eu"), ("C_Number", "@c_id@"));
            Assert.Equal(id, Site.Sql("select C_Number from User_Content where C_ID=" + id));
        }

        [Fact]
        public async Task NewPagedContentPagerLinksCarryItsId()
        {
            site = await Site.Admin();
            var n = Site.Unique("pg");
            // @c_id@ in the URL becomes the new id, and the static page's pager links carry that
            // id with ?page=2.
            var id = await NewContent(await NewClass("0", n), n, ("C_Url", "/" + n + "/n@c_id@.html"), ("C_Content", n + " a#page#b"));
            Assert.Contains($"/{n}/n{id}.html?page=2", await site.Text($"/{n}/n{id}.html"));
        }

        [Fact]
        public async Task ContentListAndSearchListOperate()
        {
            site = await Site.Admin();
            var cls = await NewClass("0", Site.Unique("lc"));
            var to = await NewClass("0", Site.Unique("lt"));
            var t = Site.Unique("lx");
            // C_Update starts at an old date; the update action replaces it, and the batch then
            // sets template 2.
            var id = await NewContent(cls, t, ("C_Update", "2000-01-01"));
            await Post("contentlist.aspx?formdo=update", ("itemid", id));
            await Post("contentlist.aspx?formdo=batch", ("itemid", id), ("para", "C_Template=2"));
            var item = await Get("contentitem.aspx?id=" + id);
            Assert.DoesNotContain("2000-01-01", item);
            Assert.Contains("C_Template.value = '2'", item);
            // Move keeps the id; the copy's title gets a full-width space that search finds;
            // deleting from search also removes the static page.
            await Post("contentlist.aspx?formdo=move&para=" + to, ("itemid", id));
            Assert.Equal(id, Id(await Get("contentlist.aspx?cid=" + to), "contentitem", t));
            await Post("contentlist.aspx?formdo=copy&para=" + cls, ("itemid", id));
            Assert.Contains(t + "　", await Get("search.aspx?wd=" + t));
            await Post("search.aspx?formdo=list", ("itemid", id));
            Assert.DoesNotContain("id=" + id + "\"", await Get("search.aspx?wd=" + t));
            Assert.False(Html("user_content", "/" + t + ".html"));
        }

        [Fact]
        public async Task PickersListClassesAndSearchWithExclusion()
        {
            site = await Site.Admin();
            var cls = await NewClass("0", Site.Unique("pc"));
            var sub = Site.Unique("ps");
            await NewClass(cls, sub);
            var w = Site.Unique("pk");
            var a = await NewContent(cls, w + " a");
            // C_Type 1 sets b apart from a for the typed search below.
            var b = await NewContent(cls, w + " b", ("C_Type", "1"));
            // nid leaves that content out of the picker's checkboxes while subclasses and other
            // content are listed.
            var list = await site.Text("/admin/getcontent/class.aspx?pid=" + cls + "&nid=" + a);
            Assert.Contains(sub, list);
            Assert.Contains("checkRowToggle('" + b + "')", list);
            Assert.DoesNotContain("box_" + a + "\"", list);
            Assert.Contains("forms[0][\"C_Product\"]", await site.Text("/admin/getcontent/default.aspx?f=C_Product&nid=1"));
            // Building the search index (chkindex=2) does not finish at once, so the search picker
            // is polled up to 30 times half a second apart until b appears.
            await site.Text("/admin/ordinary/buildhtml.aspx?do=build&chkindex=2");
            var found = "";
            for (var i = 0; i < 30 && !found.Contains("box_" + b); i++, await Task.Delay(500)) found = await site.Text("/admin/getcontent/search.aspx?wd=" + w + "&nid=" + a);
            Assert.Contains("box_" + b, found);
            Assert.DoesNotContain("box_" + a + "\"", found);
            // tp=0 keeps only content of type 0, so a shows and b does not.
            var typed = await site.Text("/admin/getcontent/search.aspx?wd=" + w + "&tp=0");
            Assert.Contains("box_" + a + "\"", typed);
            Assert.DoesNotContain("box_" + b + "\"", typed);
            var none = Site.Unique("nf");
            // A keyword with no hits is echoed HTML-encoded inside em.
            Assert.Contains("“<em>" + none + "&lt;" + none + "</em>”", await site.Text("/admin/getcontent/search.aspx?wd=" + none + "%3C" + none));
        }
    }
}
