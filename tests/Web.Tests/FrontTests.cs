/*
 * Checks the public pages a visitor sees: home, class and content pages, compare, search,
 * sitemaps, robots, the operate.aspx services, visit logging and generated CSS. An admin session
 * from Site.Admin creates classes and content through the admin forms, and the new ids are read
 * back with Site.Sql. A fresh anonymous Site then requests the front pages. Several checks read or
 * write tables directly through Site.Sql, whose rows come back with columns joined by |.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace Web.Tests
{
    public class FrontTests
    {
        /// <summary>
        /// Lowercase hex MD5 of the lowercased string's UTF-8 bytes, so /A.html and /a.html hash
        /// alike; AddContent sends it as C_URLMd5 and the favourites check expects it in F_MD5.
        /// </summary>
        static string Md5(string s) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s.ToLower())));

        // The admin's class form sets C_URLMd5 and reloads the menu.
        static async Task<(string id, string url)> AddClass(Site a, string name, params (string, string)[] more)
        {
            // The id is read back by this URL, so the name must not be used by another class.
            var url = "/" + name + "/";
            // Extra fields are appended after the defaults rather than replacing them.
            await a.Post("/admin/class/classitem.aspx?formdo=item", new[] { ("OperateTable", "User_Class"), ("OperateTable_ID", ""), ("C_Name", name), ("C_Title", name + "频道"), ("C_Url", url) }.Concat(more).ToArray());
            return (Site.Sql($"select C_ID from User_Class where C_Url='{url}'"), url);
        }

        static async Task<string> AddContent(Site a, string cid, string url, string title, string text, params (string, string)[] more)
        {
            // Defaults include a fixed C_Update; fields also given in more are removed first, so
            // the caller's values replace them.
            var f = new List<(string, string)> { ("OperateTable", "User_Content"), ("OperateTable_ID", ""), ("C_CID", cid), ("C_Title", title), ("C_Url", url),
                ("C_URLMd5", Md5(url)), ("C_Content", text), ("C_Status", "1"), ("C_Update", "2026-01-01 10:00:00") };
            f.RemoveAll(x => more.Any(m => m.Item1 == x.Item1));
            await a.Post("/admin/formdo.aspx?formdo=item", f.Concat(more).ToArray());
            return Site.Sql($"select C_ID from User_Content where C_Url='{url}'");
        }

        /// <summary>
        /// Digits that follow n+"t" in the page, in order: titles namet7 and namet6 give 7 and 6,
        /// so the arrays compare list order.
        /// </summary>
        static string[] Titles(string html, string n) => Regex.Matches(html, n + "t(\\d)").Select(m => m.Groups[1].Value).ToArray();

        [Fact]
        public async Task HomeShowsClassMenuAndRecentContent()
        {
            var a = await Site.Admin();
            var n = Site.Unique("home");
            var (id, url) = await AddClass(a, n);
            // A far-future update puts this item among the home page's recent content.
            await AddContent(a, id, url + "h.html", n + "新", "x", ("C_Update", "2099-01-01 00:00:00"));
            var page = await new Site().Text("/default.aspx");
            Assert.Contains($"<li><a href=\"{url}\">{n}</a></li>", page);
            Assert.Contains($"<a href=\"{url}h.html\">{n}新</a>", page);
        }

        [Fact]
        public async Task ClassPageByIdAndUrlPagesAndOrders()
        {
            var a = await Site.Admin();
            var n = Site.Unique("cls");
            var (id, url) = await AddClass(a, n, ("C_Tags", "屏幕"), ("C_Explain", "看屏幕大小"));
            // Seven items on consecutive days; the default order is newest first with five per
            // page, so page 1 shows 7 to 3 and page 2 shows 2 and 1.
            for (int i = 1; i <= 7; i++)
                await AddContent(a, id, url + "c" + i + ".html", n + "t" + i, "x", ("C_Update", $"2026-01-0{i} 10:00:00"));
            var s = new Site();
            var page = await s.Text("/class.aspx?id=" + id);
            Assert.Contains($"<h1>{n}</h1>", page);
            // Class tags are bolded where they occur in the explanation.
            Assert.Contains("看<strong>屏幕</strong>大小", page);
            Assert.Equal(new[] { "7", "6", "5", "4", "3" }, Titles(page, n));
            Assert.Contains($"href=\"{url}?pagesize=&ord=&pagenow=2\"", page);
            var p2 = await s.Text(url + "?pagenow=2");
            Assert.Equal(new[] { "2", "1" }, Titles(p2, n));
            // Ascending order with three per page leaves 7 alone on page 3; a negative page falls
            // back to page 1, a page past the end to the last page, and an unknown order still
            // renders.
            Assert.Equal(new[] { "7" }, Titles(await s.Text(url + "?ord=C_Update+asc&pagesize=3&pagenow=3"), n));
            Assert.Equal(Titles(page, n), Titles(await s.Text(url + "?pagenow=-3"), n));
            Assert.Equal(Titles(p2, n), Titles(await s.Text(url + "?pagenow=99"), n));
            Assert.Contains($"<h1>{n}</h1>", await s.Text(url + "?ord=nosuch"));
            var r = await s.Get("/" + Site.Unique("none") + "/x.html");
            Assert.Equal(HttpStatusCode.NotFound, r.StatusCode);
            Assert.Contains("页面不存在", await r.Content.ReadAsStringAsync());
        }

        [Fact]
        public async Task ContentPageShowsPartsAndCountsClicks()
        {
            var a = await Site.Admin();
            var n = Site.Unique("cnt");
            var (id, url) = await AddClass(a, n);
            // #page# splits the body; page 1 shows only the first part and carries the
            // click-counting URL.
            var cid = await AddContent(a, id, url + "a.html", n, "第一部分#page#第二部分");
            var s = new Site();
            var p1 = await s.Text("/content.aspx?id=" + cid);
            Assert.Contains("第一部分", p1);
            Assert.DoesNotContain("第二部分", p1);
            Assert.Contains("/operate.aspx?sel=4&amp;cid=" + cid, p1);
            var p2 = await s.Text(url + "a.html?page=2");
            Assert.Contains("第二部分", p2);
            Assert.DoesNotContain("第一部分", p2);
            // One sel=4 call counts one click, which the page then shows.
            await s.Get("/operate.aspx?sel=4&cid=" + cid);
            Assert.Contains("点击：1", await s.Text(url + "a.html?page=1"));
        }

        [Fact]
        public async Task CompareAddsRemovesAndMarksSameValues()
        {
            var a = await Site.Admin();
            var n = Site.Unique("cmp");
            // x and y share the screen value and differ on battery, so exactly the two screen
            // cells get class same1, while comb=0 marks nothing.
            var (id, url) = await AddClass(a, n, ("C_Compare", "<name1>屏幕</name1><type1>基本</type1><name2>电池</name2><type2>基本</type2>"));
            var x = await AddContent(a, id, url + "x.html", n + "x", "", ("C_Compare", "<屏幕>6寸</屏幕><电池>4000</电池>"), ("C_Price", "100"));
            var y = await AddContent(a, id, url + "y.html", n + "y", "", ("C_Compare", "<屏幕>6寸</屏幕><电池>5000</电池>"), ("C_Price", "200"));
            var s = new Site();
            var t = await s.Text($"/compare.aspx?cid={id}&compare={x},{y}");
            Assert.Contains("共 2 项", t);
            Assert.Equal(2, Regex.Matches(t, "<td class=\"same1\" >&nbsp;6寸</td>").Count);
            Assert.DoesNotContain("class=\"same", await s.Text($"/compare.aspx?cid={id}&comb=0"));
            // The compare list is kept by session s: remove drops x without a compare parameter,
            // and removeall empties it.
            t = await s.Text($"/compare.aspx?cid={id}&do=remove&id={x}");
            Assert.Contains("共 1 项", t);
            Assert.DoesNotContain(n + "x", t);
            Assert.Contains("没有要比较的内容", await s.Text($"/compare.aspx?cid={id}&do=removeall"));
        }

        [Fact]
        public async Task SearchPagesLogsKeysAndJumps()
        {
            var a = await Site.Admin();
            var w = Site.Unique("w");
            var (id, url) = await AddClass(a, Site.Unique("sch"));
            for (int i = 1; i <= 11; i++)
                await AddContent(a, id, url + i + ".html", w + " 标题" + i, "正文 " + w, ("C_Number", "CN-" + w + i));
            // A fast-result key that sel=5 later returns for the bare keyword.
            await a.Post("/admin/formdo.aspx?formdo=item", ("OperateTable", "Sys_FastResult"), ("OperateTable_ID", ""), ("F_Key", w + "快"));
            await a.Get("/admin/ordinary/buildhtml.aspx?do=build&chkindex=2");
            var s = new Site();
            string p = "", fast = "";
            // Indexing does not finish at once, so the loop polls for up to 30 seconds until both
            // the full count and the fast key appear.
            for (int i = 0; i < 60 && !(p.Contains("找到 11 条结果") && fast.Contains(w + "快")); i++)
            {
                await Task.Delay(500);
                p = await s.Text("/search.aspx?tp=5&wd=" + w);
                fast = await s.Text("/operate.aspx?sel=5&key=" + w);
            }
            Assert.Contains("找到 11 条结果", p);
            // Ten results per page: eleven hits give ten on page one and one on page two.
            Assert.Equal(10, Regex.Matches(p, "class=\"result\"").Count);
            Assert.Contains("&pn=2", p);
            Assert.Contains(w + "快", fast);
            Assert.Single(Regex.Matches(await s.Text($"/search.aspx?tp=5&wd={w}&pn=2"), "class=\"result\""));
            // The search is logged in User_Keys with its hit count.
            Assert.Equal("11", Site.Sql($"select K_Count from User_Keys where K_Name='{w}' order by K_ID desc limit 1"));
            // base64=1 reads the keyword from the base64 text after /key/.
            Assert.Contains("找到 11 条结果", await s.Text("/search.aspx?tp=5&base64=1&k=/key/" + Convert.ToBase64String(Encoding.UTF8.GetBytes(w))));
            Assert.Equal($"/content.aspx?id={Site.Sql($"select C_ID from User_Content where C_Url='{url}3.html'")}&number={w}3", (await s.Get("/search.aspx?tp=5&wd=CN-" + w + "3")).Headers.Location.ToString());
            // A number search jumps to the content with that number; an empty keyword redirects
            // home.
            Assert.Equal("/", (await s.Get("/search.aspx?tp=5&wd=")).Headers.Location.ToString());
        }

        [Fact]
        public async Task SitemapsAndRobots()
        {
            var a = await Site.Admin();
            var n = Site.Unique("map");
            var (id, url) = await AddClass(a, n);
            var cid = int.Parse(await AddContent(a, id, url + "m.html", n, "x"));
            var s = new Site();
            var r = await s.Get("/sitemap.xml");
            Assert.Equal("text/xml", r.Content.Headers.ContentType.MediaType);
            var index = XDocument.Parse(await r.Content.ReadAsStringAsync()).ToString();
            Assert.Contains("/class-sitemap.xml", index);
            // Content sitemaps cover 500 ids each: id 1234 is in content-sitemap-3, since
            // 1234/500+1 is 3.
            Assert.Contains($"/content-sitemap-{cid / 500 + 1}.xml", index);
            Assert.Contains(url + "</loc>", XDocument.Parse(await s.Text("/class-sitemap.xml")).ToString());
            Assert.Contains(url + "m.html</loc>", XDocument.Parse(await s.Text($"/content-sitemap-{cid / 500 + 1}.xml")).ToString());
            // Inserts a row at the next multiple of 500 above the current max id: max 1234 gives
            // 1500, and the test expects it in sitemap 1500/500 = 3, so sitemap n ends at id
            // n*500.
            Site.Sql($"insert into User_Content (C_ID,C_CID,C_Title,C_Url,C_Status,C_Update) select (max(C_ID)/500+1)*500,{id},'{n}k','{url}k.html',1,'2026-01-01' from User_Content");
            var k = int.Parse(Site.Sql($"select C_ID from User_Content where C_Url='{url}k.html'")) / 500;
            Assert.Contains($"/content-sitemap-{k}.xml", XDocument.Parse(await s.Text("/sitemap.xml")).ToString());
            Assert.Contains(url + "k.html</loc>", XDocument.Parse(await s.Text($"/content-sitemap-{k}.xml")).ToString());
            foreach (var path in new[] { "/robots.txt", "/operate.aspx?sel=24" })
                Assert.Contains("Disallow: /admin/\nSitemap: http://localhost/sitemap.xml", await s.Text(path));
        }

        [Fact]
        public async Task OperateServices()
        {
            var s = new Site();
            // The check-code PNG is saved as an upload image; the sel=23 size and sel=22 loc
            // services on it each answer JPEG, whose first byte is 0xFF.
            var code = await s.Get("/operate.aspx?sel=1");
            Assert.Equal("image/png", code.Content.Headers.ContentType.MediaType);
            var png = await code.Content.ReadAsByteArrayAsync();
            // sel=2 wraps the include file in document.write with line breaks escaped.
            Assert.Equal("document.write(\"手机\\r\\n电脑\\r\\n\");", await s.Text("/operate.aspx?sel=2&fn=/template/topkeys.inc"));
            Assert.StartsWith("document.write(\"手机", await s.Text("/operate.aspx?sel=20&to=/template/topkeys.inc"));
            var name = Site.Unique("z") + ".png";
            Directory.CreateDirectory(Site.Dir + "/upload/image");
            File.WriteAllBytes(Site.Dir + "/upload/image/" + name, png);
            foreach (var q in new[] { "sel=23&size=30", "sel=22&loc=0,0,20,10,40" })
            {
                var z = await s.Get($"/operate.aspx?{q}&name={name}");
                Assert.Equal("image/jpeg", z.Content.Headers.ContentType.MediaType);
                Assert.Equal(0xFF, (await z.Content.ReadAsByteArrayAsync())[0]);
            }
            var a = await Site.Admin();
            var n = Site.Unique("rss");
            var (id, url) = await AddClass(a, n);
            await AddContent(a, id, url + "r.html", n + "&条目", "x");
            // sel=21 serves the class as RSS; the ampersand in the item title comes back escaped.
            var rss = XDocument.Parse(await s.Text("/operate.aspx?sel=21&id=" + id)).ToString();
            Assert.Contains($"<title>{n}</title>", rss);
            Assert.Contains($"<title>{n}&amp;条目</title>", rss);
        }

        [Fact]
        public async Task OperateRecordsAndVisitLogs()
        {
            var s = new Site();
            var n = Site.Unique("rec");
            // sel=15 stores a favourite as the MD5 of href, its name and its class.
            await s.Get($"/operate.aspx?sel=15&href=/{n}.html&name={n}&type=1&class=2");
            Assert.Equal($"{Md5("/" + n + ".html")}|{n}|2", Site.Sql($"select F_MD5,F_Name,F_Class from sys_Favourite where F_Name='{n}'"));
            // Two sel=1109 calls for the same dns raise C_Finished to 2.
            await s.Get("/operate.aspx?sel=1109&dns=" + n);
            await s.Get("/operate.aspx?sel=1109&dns=" + n);
            Assert.Equal("2", Site.Sql($"select C_Finished from Sys_Change where C_Title='{n}'"));
            // A search-engine referrer makes a page visit log engine, keyword and URL; sel=18 then
            // stores the stay time for that visit id.
            s.Http.DefaultRequestHeaders.Referrer = new Uri("http://www.baidu.com/s?wd=" + n);
            await s.Get($"/{n}/v.html");
            var v = Site.Sql($"select V_ID,V_Engine,V_Url from Sys_VisitedReport where V_Key='{n}'").Split('|');
            Assert.Equal(new[] { "www.baidu.com", $"/{n}/v.html" }, v[1..]);
            await s.Get($"/operate.aspx?sel=18&vid={v[0]}&stay=42");
            Assert.Equal("42", Site.Sql("select V_StayTime from Sys_VisitedReport where V_ID=" + v[0]));
            var bot = new Site();
            // A crawler user agent is recorded in Sys_Spider against the requested URL.
            bot.Http.DefaultRequestHeaders.UserAgent.ParseAdd("Googlebot/2.1");
            await bot.Get("/" + n + "/x.html");
            Assert.Equal("Googlebot/2.1", Site.Sql($"select D_Bot from Sys_Spider where D_Url='/{n}/x.html'"));
        }

        [Fact]
        public async Task AutoCssWritesRulesFromParameters()
        {
            // sel=1 splits para at the comma into text and background colours; semicolons and
            // braces are stripped from the value, so red;}x{ becomes redx.
            var r = await new Site().Get("/autocss.aspx?sel=1&para=%23333,red;}x{");
            Assert.Equal("text/css", r.Content.Headers.ContentType.MediaType);
            Assert.Equal("body{color:#333;background:redx}.menu{background:#333}", await r.Content.ReadAsStringAsync());
            // sel=2 turns para into a max-width in pixels.
            Assert.Equal("body{max-width:800px}", await new Site().Text("/autocss.aspx?sel=2&para=800"));
        }
    }
}
