/*
 * Covers the admin template, file, static-build and helper pages by posting forms, then checking
 * both the HTML replies and the files the site writes under SITE_DIR. Import seeds content rows
 * through the page helper and returns their ids, which the build and inner-link tests use to find
 * generated pages. Html predicts a static page's path from the MD5 of the lowercased URL, so it
 * must match how the site names those files. Each test logs in separately and names its data with
 * Site.Unique.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Web.Tests
{
    public class TemplateBuildTests
    {
        /// <summary>
        /// Lowercases before hashing and returns lowercase hex, so "/B.html" and "/b.html" map to
        /// the same file name.
        /// </summary>
        private static string Md5(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s.ToLower()))).ToLower();

        private static string Tpl(params string[] p) => Path.Combine(Site.Dir, "template", Path.Combine(p));

        private static string Html(string url) => Path.Combine(Site.Dir, "html", "user_content", Md5(url) + ".html");

        // Page helper import; ids in source order (the last row is inserted first).
        private static async Task<string[]> Import(Site site, params string[] titles)
        {
            var source = string.Concat(titles.Select(t => $"<li>?<a href=\"/{t}.html\">{t}</a><p>{t} 正文</p></li>\n"));
            // The page fills the template's @…@ fields from each source block. Its reply reports
            // the count and a comma-separated list of the new ids.
            var m = Regex.Match(await site.Post("/admin/ordinary/pagehelper.aspx?do=add", ("functionname", "content"), ("cid", "0"),
                ("txttemp", "<li>?<a href=\"@C_Url@\">@C_Title@</a><p>@C_Content@</p></li>"), ("txtsource", source)), "导入 (\\d+) 条：([\\d,]*)");
            Assert.Equal(titles.Length.ToString(), m.Groups[1].Value);
            // Reversing makes ids[i] belong to titles[i]; with two titles, ids[1] is the smaller
            // id.
            return m.Groups[2].Value.Split(',').Reverse().ToArray();
        }

        [Fact]
        public async Task TemplateItemKeepsPageAndListFiltersAndDeletes()
        {
            var site = await Site.Admin();
            var name = Site.Unique("t");
            // Creates both the template body and its _input companion in the html template folder.
            foreach (var fn in new[] { ".html", "_input.html" })
                await site.Post("/admin/class/file.aspx?formdo=item", ("dir", "html"), ("fn", name + fn), ("C_Content", "<p>@@x@@</p>"), ("type", "1"));
            // T_Disabled is posted twice, and the edit page later lists both values.
            var save = await site.Post("/admin/manage/templetitem.aspx?formdo=item&id=", ("OperateTable", "User_Template"), ("OperateTable_ID", ""),
                ("T_Name", name), ("T_Path", name + ".html"), ("T_Type", "13"), ("T_Disabled", "1"), ("T_Disabled", "2"));
            Assert.Contains("parent.ReturnPage()", save);
            // Per these asserts, type 13 is listed under type=3 but not under type=1.
            var id = Regex.Match(await site.Text("/admin/manage/templetlist.aspx?type=3"), "templetitem.aspx\\?id=(\\d+)\">" + name + "<").Groups[1].Value;
            Assert.NotEqual("", id);
            Assert.DoesNotContain(name, await site.Text("/admin/manage/templetlist.aspx?type=1"));
            // Saving generates an .aspx named after the new id; its header inherits search and its
            // body is the template text.
            var page = Tpl("html", id + ".aspx");
            Assert.Matches("Inherits=\"search\" %>.*<p>@@x@@</p>", File.ReadAllText(page));
            Assert.Contains("1,价格|2,图片|", await site.Text("/admin/manage/templetitem.aspx?id=" + id));
            // sel=4 returns the name of the template's _input file.
            Assert.Equal(name + "_input.html", await site.Text("/admin/dynamic.aspx?sel=4&temp=" + id));
            await site.Post("/admin/manage/templetlist.aspx?formdo=list", ("OperateTable", "User_Template"), ("itemid", id));
            // Deleting the template removes its generated page. The template files themselves are
            // removed through listfile after this.
            Assert.False(File.Exists(page));
            await site.Post("/admin/class/listfile.aspx?formdo=list&dir=html", ("itemid", $"{name}.html,{name}_input.html"));
        }

        [Fact]
        public async Task TemplateFilesListEditWithBackupAndStayInTemplateFolder()
        {
            var site = await Site.Admin();
            var fn = Site.Unique("f") + ".html";
            // backup=1 makes each save copy the previous version into the bak folder, named with a
            // prefix before _fn.
            async Task<string> Save(string dir, string text) =>
                await site.Post("/admin/class/file.aspx?formdo=item", ("dir", dir), ("fn", fn), ("C_Content", text), ("backup", "1"), ("type", "0"));
            // The first save's "< /textarea>" reaches the backup as "</textarea>", so the site
            // normalises that sequence when saving.
            Assert.Contains("parent.ReturnPage()", await Save("html", "v1< /textarea>"));
            await Save("html", "v2");
            Assert.Equal("v2", File.ReadAllText(Tpl("html", fn)));
            Assert.Contains("v1</textarea>", File.ReadAllText(Directory.GetFiles(Tpl("bak"), "*_" + fn).Single()));
            // A dir of ../.. must be refused: the reply lacks ReturnPage and no file appears
            // outside the site directory.
            Assert.DoesNotContain("ReturnPage", await Save("../..", "x"));
            Assert.False(File.Exists(Path.Combine(Site.Dir, "..", fn)));
            Assert.Contains($"value='{fn}'", await site.Text("/admin/class/listfile.aspx?dir=html"));
            await site.Post("/admin/class/listfile.aspx?formdo=list&dir=html", ("itemid", fn));
            Assert.False(File.Exists(Tpl("html", fn)));
            var fields = await site.Text("/admin/manage/selectfield.aspx?tid=2&notin=1");
            Assert.Contains("ahr2", fields);
            Assert.DoesNotContain("ahr1", fields);
            Assert.Contains("@@Const.SearchTo()@@", await site.Text("/admin/manage/buildcodelist.aspx"));
        }

        [Fact]
        public async Task BuildHtmlRunsRangeBatchesAndUpdateListShowsTitles()
        {
            var site = await Site.Admin();
            string a = Site.Unique("a"), b = Site.Unique("b");
            var ids = await Import(site, a, b);
            // Asks for content pages from ids[1] (b, the smaller id) up to ids[0] (a).
            var q = $"range=1&radcontent=2&contentstart={ids[1]}&contentend={ids[0]}";
            var runner = await site.Text("/admin/ordinary/buildhtml.aspx?do=run&radclass=0&" + q);
            // The runner splits the range into batches pushed into s_con. If ids[1] is 40, the
            // first batch is contentstart=40&contentend=41; another batch starts at ids[0].
            Assert.Contains($"s_con.push('range=1&radcontent=2&contentstart={ids[1]}&contentend={int.Parse(ids[1]) + 1}')", runner);
            Assert.Contains($"contentstart={ids[0]}&", runner);
            Assert.Contains("生成内容页面", await site.Text("/admin/ordinary/buildhtml.aspx?do=build&" + q));
            Assert.Contains(b, File.ReadAllText(Html("/" + b + ".html")));
            // Only b's page exists afterwards, so the range end (a's id) is exclusive.
            Assert.False(File.Exists(Html("/" + a + ".html")));
            // The non-numeric x in idlist is skipped, and each valid id is listed with its title.
            var item = await site.Text($"/admin/ordinary/upateitem.aspx?idlist={ids[0]},x,{ids[1]}");
            Assert.Contains($"{ids[0]},{a}|", item);
            Assert.Contains($"{ids[1]},{b}|", item);
        }

        [Fact]
        public async Task BuildHtmlWritesHomeBundlesAndRebuildsIndex()
        {
            var site = await Site.Admin();
            Assert.Contains("生成首页完成", await site.Text("/admin/ordinary/buildhtml.aspx?do=build&chkhomepage=1"));
            Assert.True(File.Exists(Path.Combine(Site.Dir, "default.html")) && File.Exists(Path.Combine(Site.Dir, "404.html")));
            await site.Text("/admin/ordinary/buildhtml.aspx?do=build&chkjs=1");
            // chkjs bundles scripts into template/js/all.js, which must contain the script that
            // js.inc references.
            var js = Regex.Match(File.ReadAllText(Tpl("inc", "js.inc")), "src=\"([^\"]+)\"").Groups[1].Value;
            Assert.Contains(File.ReadAllText(Site.Dir + js).Trim(), File.ReadAllText(Tpl("js", "all.js")));
            Assert.True(File.Exists(Tpl("css", "common.css")));
            var index = Path.Combine(Site.Dir, "data", "search", "index");
            // This marker file shows that the index rebuild clears the folder.
            Directory.CreateDirectory(index);
            File.WriteAllText(Path.Combine(index, "marker"), "");
            Assert.Contains("索引数据完成", await site.Text("/admin/ordinary/buildhtml.aspx?do=build&chkindex=1"));
            Assert.False(File.Exists(Path.Combine(index, "marker")));
            // The new index files appear some time after the reply, so this polls up to 50 × 200
            // ms for a segments file.
            for (int i = 0; i < 50 && !(Directory.Exists(index) && Directory.GetFiles(index, "segments*").Any()); i++) await Task.Delay(200);
            Assert.NotEmpty(Directory.GetFiles(index, "segments*"));
        }

        [Fact]
        public async Task InnerLinkWordBecomesLinkAndAskSaves()
        {
            var site = await Site.Admin();
            var word = Site.Unique("w");
            var id = (await Import(site, word))[0];
            (string, string)[] Link(string url, string chk) => new[] { ("OperateTable", "Sys_InnerLink"), ("OperateTable_ID", ""), ("chklink", chk), ("I_Name", word), ("I_URL", url), ("I_Title", "t") };
            Assert.Contains("parent.ReturnPage()", await site.Post("/admin/ordinary/innerlinkitem.aspx?formdo=item", Link("/l1.html", "")));
            Assert.Contains($"<a href=\"/l1.html\" title=\"t\">{word}</a>", await site.Text("/content.aspx?id=" + id));
            // A second link for the same word gets a confirm prompt instead of being saved.
            Assert.Contains("confirm(", await site.Post("/admin/ordinary/innerlinkitem.aspx?formdo=item", Link("/l2.html", "")));
            await site.Post("/admin/ordinary/innerlinkitem.aspx?formdo=item", Link("/l2.html", "replace"));
            Assert.Contains($"<a href=\"/l2.html\" title=\"t\">{word}</a>", await site.Text("/content.aspx?id=" + id));
            // After the replacement, the list still holds a single entry for the word.
            Assert.Single(Regex.Matches(await site.Text("/admin/ordinary/innerlinklist.aspx"), ">" + word + "<"));
            var ask = Site.Unique("q");
            Assert.Contains("parent.ReturnPage()", await site.Post("/admin/ordinary/askitem.aspx?formdo=item", ("OperateTable", "Sys_Ask"), ("OperateTable_ID", ""), ("A_Title", ask), ("A_Status", "1")));
            Assert.Matches(ask + "</a></td><td></td><td></td><td>已回复", await site.Text("/admin/ordinary/asklist.aspx"));
        }

        [Fact]
        public async Task DynamicHelpersAnswerBySel()
        {
            var site = await Site.Admin();
            // sel=1 turns text into a lowercase hyphenated form, e.g. Hello World becomes
            // hello-world.
            Assert.Equal("hello-world", await site.Text("/admin/dynamic.aspx?sel=1&value=Hello%20World"));
            // sel=2 returns the Latin-and-digit run from the title, then a pipe, then that run
            // followed by the rest of the words.
            Assert.Equal("s24|s24 三星手机", await site.Text("/admin/dynamic.aspx?sel=2&title=" + Uri.EscapeDataString("三星s24手机")));
            // sel=5 returns the template text with single quotes made double and each CRLF written
            // as the literal characters \r\n.
            var tpl = File.ReadAllText(Tpl("html", "content.html")).Replace("'", "\"").Replace("\r\n", "\\r\\n");
            Assert.Equal(tpl, await site.Text("/admin/dynamic.aspx?sel=5&temp=2"));
            Assert.Contains("top.o_pageTemplate[\"2\"]", await site.Text("/admin/dynamic.aspx?sel=6"));
            var id = (await Import(site, Site.Unique("m")))[0];
            // sel=7 returns a number no smaller than the newest imported content id.
            Assert.True(int.Parse(await site.Text("/admin/dynamic.aspx?sel=7")) >= int.Parse(id));
            // chkimg with selwidth 20 asks sel=3 for a resized copy of the upload. The reply is
            // the copy's file name, prefixed small_ and saved under upload/image.
            var form = new MultipartFormDataContent { { new StringContent("1"), "chkimg" }, { new StringContent("20"), "selwidth" },
                { new ByteArrayContent(Convert.FromBase64String("Qk06AAAAAAAAADYAAAAoAAAAAQAAAAEAAAABABgAAAAAAAQAAAATCwAAEwsAAAAAAAAAAAAAAAD/AA==")), "file", "a.bmp" } };
            var small = await (await site.Http.PostAsync("/admin/dynamic.aspx?sel=3", form)).Content.ReadAsStringAsync();
            Assert.StartsWith("small_", small);
            Assert.True(File.Exists(Path.Combine(Site.Dir, "upload", "image", small)));
        }
    }
}
