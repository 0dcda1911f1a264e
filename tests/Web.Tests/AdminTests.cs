/*
 * Drives the admin area over HTTP through Site sessions, checking installation redirects, login
 * throttling and check codes, page guards, admin accounts and permissions, log search, site
 * settings, rewrite, redirect and domain rules, and saved constants, functions, fragments and
 * tips. Each test builds its data by posting the same admin forms a user would. It then reads
 * pages back, often from a fresh Site, to see the effect. Names from Site.Unique let duplicate
 * checks and list lookups match only the rows a test created. Tests that change shared records,
 * such as the robots constant, put them back in a finally block.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Web.Tests
{
    public class AdminTests
    {
        /// <summary>
        /// Returns the raw Location header text, or an empty string when there is none, so EndsWith
        /// asserts fail as asserts instead of throwing on null.
        /// </summary>
        static string Location(HttpResponseMessage r) => r.Headers.Location?.OriginalString ?? "";

        [Fact]
        public async Task InstallPageShowsFormUntilInstalledThenRedirects()
        {
            // The first response picks the branch: while not installed the page answers 200 with
            // the code field; once installed it redirects.
            var anon = new Site();
            var before = await anon.Get("/admin/initial.aspx");
            if (before.StatusCode == HttpStatusCode.OK)
            {
                Assert.Contains("name=\"code\"", await before.Content.ReadAsStringAsync());
                var home = await anon.Get("/");
                var login = await anon.Get("/admin/default.aspx");
                // Home and login only point to the install page while it still answers 200, so the
                // page is checked again before asserting on their redirects.
                if ((await anon.Get("/admin/initial.aspx")).StatusCode == HttpStatusCode.OK)
                {
                    Assert.EndsWith("/admin/initial.aspx", Location(home));
                    Assert.EndsWith("/admin/initial.aspx", Location(login));
                }
            }
            else
            {
                Assert.Equal(HttpStatusCode.Redirect, before.StatusCode);
            }
            // Awaited here so installation has happened before the redirect loop, whichever branch
            // ran above.
            await Site.Admin();
            var s = new Site();
            // Five requests in a row from one session each redirect to the login page; the sixth,
            // below, gets the too-frequent message instead, so changing the count moves where the
            // limit shows.
            for (int i = 0; i < 5; i++)
            {
                var r = await s.Get("/admin/initial.aspx");
                Assert.Equal(HttpStatusCode.Redirect, r.StatusCode);
                Assert.EndsWith("/admin/default.aspx", Location(r));
            }
            Assert.Contains("访问太频繁", await s.Text("/admin/initial.aspx"));
        }

        [Fact]
        public async Task WrongPasswordTwiceAsksForCheckCode()
        {
            await Site.Admin();
            var s = new Site();
            var t = await s.Post("/admin/default.aspx?do=login", ("user", Site.AdminName), ("password", "wrong"));
            Assert.Contains("用户名或密码错误", t);
            // One failure shows only the error; the check-code prompt script appears from the
            // second failure on.
            Assert.DoesNotContain("CheckRefresh", t);
            t = await s.Post("/admin/default.aspx?do=login", ("user", Site.AdminName), ("password", "wrong"));
            Assert.Contains("top.CheckRefresh()", t);
            // After two failures even the right password is refused while no code is sent.
            Assert.Contains("校验码错误", await s.Post("/admin/default.aspx?do=login", ("user", Site.AdminName), ("password", Site.AdminPassword)));
            // The check-code image is served as PNG, but its value is never read, so the post with
            // code x must fail, show the code row and not lead to the platform page.
            var img = await s.Get("/operate.aspx?sel=1");
            Assert.Equal("image/png", img.Content.Headers.ContentType?.MediaType);
            t = await s.Post("/admin/default.aspx?do=login", ("user", Site.AdminName), ("password", Site.AdminPassword), ("code", "x"));
            Assert.Contains("校验码错误", t);
            Assert.Contains("id=\"trcode\" style=\"display:\"", t);
            Assert.DoesNotContain("/admin/platform.aspx", t);
        }

        [Fact]
        public async Task AdminPagesNeedLoginAndLogoutEndsIt()
        {
            var anon = new Site();
            // Each guarded page, the shared form handler included, sends an anonymous session to
            // the login page.
            foreach (var p in new[] { "/admin/platform.aspx", "/admin/manage/adminlist.aspx", "/admin/formdo.aspx" })
            {
                Assert.EndsWith("/admin/default.aspx", Location(await anon.Get(p)));
            }
            var site = await Site.Admin();
            Assert.Equal(HttpStatusCode.OK, (await site.Get("/admin/manage/adminlist.aspx")).StatusCode);
            // Exit ends the session, so the page that answered 200 now redirects to login.
            await site.Get("/admin/default.aspx?do=exit");
            Assert.EndsWith("/admin/default.aspx", Location(await site.Get("/admin/manage/adminlist.aspx")));
        }

        [Fact]
        public async Task PlatformShowsFramesTipAndLicenceNoticeForOtherHosts()
        {
            var site = await Site.Admin();
            var p = await site.Text("/admin/platform.aspx");
            Assert.Contains("name=\"left\"", p);
            Assert.Contains("name=\"main\" src=\"admin_center.aspx\"", p);
            Assert.DoesNotContain("尚未注册", p);
            // A request with a different Host header makes the platform page show the unregistered
            // notice naming that host, while the default host shows none.
            var req = new HttpRequestMessage(HttpMethod.Get, "/admin/platform.aspx");
            req.Headers.Host = "127.0.0.1";
            Assert.Contains("“127.0.0.1”尚未注册", await (await site.Http.SendAsync(req)).Content.ReadAsStringAsync());
            // The tip page shows the free-edition text, the top frame names the admin, and the
            // left menu opens the constants list in the main frame.
            Assert.Contains("免费版", await site.Text("/admin/tip.aspx"));
            Assert.Contains("管理员：admin", await site.Text("/admin/admin_top.aspx"));
            Assert.Contains("href=\"/admin/function/constlist.aspx\" target=\"main\"", await site.Text("/admin/admin_left.aspx"));
        }

        [Fact]
        public async Task AdminSavedWithPermissionsSeesOnlyHisMenuAndChangesPassword()
        {
            var site = await Site.Admin();
            var name = Site.Unique("adm");
            // A blank OperateTable_ID creates a new admin; two chkpop fields carry permissions 12
            // and 17.
            var t = await site.Post("/admin/manage/adminitem.aspx?formdo=item", ("OperateTable", "Sys_Admin"), ("OperateTable_ID", ""),
                ("A_Name", name), ("A_Password", "pw1"), ("chkpop", "12"), ("chkpop", "17"));
            Assert.Contains("parent.ReturnPage()", t);
            // Saving the same name again with a blank id is refused as a duplicate.
            t = await site.Post("/admin/manage/adminitem.aspx?formdo=item", ("OperateTable", "Sys_Admin"), ("OperateTable_ID", ""), ("A_Name", name));
            Assert.Contains("有重复", t);
            var list = await site.Text("/admin/manage/adminlist.aspx");
            // The new admin's id comes from its link in the list, matched by the exact name, and
            // its editor shows permission 17 checked.
            var id = Regex.Match(list, "adminitem.aspx\\?id=(\\d+)\">" + name + "<").Groups[1].Value;
            Assert.Contains("checked='checked' name='chkpop' value='17'", await site.Text("/admin/manage/adminitem.aspx?id=" + id));

            var other = new Site();
            // A separate session logs in as the new admin; a successful login reply points to the
            // platform page.
            Assert.Contains("/admin/platform.aspx", await other.Post("/admin/default.aspx?do=login", ("user", name), ("password", "pw1")));
            var menu = await other.Text("/admin/admin_left.aspx");
            // The menu follows the saved permissions: these two entries appear, the templates and
            // constants entries do not.
            Assert.Contains("/admin/manage/setweb.aspx", menu);
            Assert.Contains("/admin/manage/adminlist.aspx", menu);
            Assert.DoesNotContain("/admin/manage/templetlist.aspx", menu);
            Assert.DoesNotContain("/admin/function/constlist.aspx", menu);

            // The change applies to the logged-in admin: on fresh sessions the old password then
            // fails and the new one succeeds.
            Assert.Contains("密码修改成功", await other.Post("/admin/ordinary/password.aspx?formdo=item", ("A_Password", "pw2")));
            Assert.Contains("用户名或密码错误", await new Site().Post("/admin/default.aspx?do=login", ("user", name), ("password", "pw1")));
            Assert.Contains("/admin/platform.aspx", await new Site().Post("/admin/default.aspx?do=login", ("user", name), ("password", "pw2")));
        }

        [Fact]
        public async Task AdminLogSearchFiltersByTypeDatesAndContent()
        {
            var site = await Site.Admin();
            Assert.Contains("action=\"adminloglist.aspx\"", await site.Text("/admin/manage/adminlogsearch.aspx"));
            // Formats the date n days from now as yyyy-MM-dd, so the range from day(-1) to day(1)
            // covers today's login entry.
            string day(int n) => DateTime.Now.AddDays(n).ToString("yyyy-MM-dd");
            // admin=0 and the content filter are shared by every query below; only type and dates
            // vary.
            var q = "/admin/manage/adminloglist.aspx?admin=0&content=" + Uri.EscapeDataString("“admin”登录");
            var found = await site.Text(q + "&type=0&from=" + day(-1) + "&to=" + day(1));
            Assert.Contains("管理员“admin”登录成功", found);
            // An old date range, or type 3, leaves the login entry out; type -1 with no dates
            // finds it again.
            Assert.DoesNotContain("管理员“admin”登录成功", await site.Text(q + "&type=0&from=2000-01-01&to=2000-01-02"));
            Assert.DoesNotContain("管理员“admin”登录成功", await site.Text(q + "&type=3&from=" + day(-1) + "&to=" + day(1)));
            Assert.Contains("管理员“admin”登录成功", await site.Text(q + "&type=-1"));
        }

        [Fact]
        public async Task SetwebSavesSysDataKeys()
        {
            var site = await Site.Admin();
            var page = await site.Text("/admin/manage/setweb.aspx");
            var fields = new System.Collections.Generic.List<(string, string)>();
            // Collects every 40-wide text input as name and decoded value; the page must hold 13,
            // and all are posted back so untouched keys such as WebID keep their values.
            foreach (Match m in Regex.Matches(page, "name=\"([^\"]+)\" size=\"40\" value=\"([^\"]*)\""))
            {
                fields.Add((m.Groups[1].Value, WebUtility.HtmlDecode(m.Groups[2].Value)));
            }
            Assert.Equal(13, fields.Count);
            var value = Site.Unique("v");
            // Only ExtendEndDate-33 changes; after saving, the page must show the new value and
            // the old WebID value.
            fields[fields.FindIndex(f => f.Item1 == "ExtendEndDate-33")] = ("ExtendEndDate-33", value);
            Assert.Contains("保存完成", await site.Post("/admin/manage/setweb.aspx?formdo=item", fields.ToArray()));
            page = await site.Text("/admin/manage/setweb.aspx");
            Assert.Contains("value=\"" + value + "\"", page);
            Assert.Contains("value=\"" + fields.Find(f => f.Item1 == "WebID").Item2 + "\"", page);
        }

        [Fact]
        public async Task RewriteRuleAndRedirectTakeEffectAtOnce()
        {
            var site = await Site.Admin();
            var u = Site.Unique("rw");
            // The rule maps a regex on a unique .html path to the login page, and a fresh session
            // gets the login page there at once.
            Assert.Contains("ReturnPage", await site.Post("/admin/manage/urlrewriteitem.aspx?formdo=item", ("OperateTable", "Sys_Rewrite"), ("OperateTable_ID", ""),
                ("R_Name", u), ("R_From", "^/" + u + "\\.html"), ("R_To", "/admin/default.aspx"), ("R_Order", "0")));
            Assert.Contains(u, await site.Text("/admin/manage/urlrewritelist.aspx"));
            Assert.Contains("管理登录", await new Site().Text("/" + u + ".html"));
            // A second rule with an unbalanced parenthesis is still saved; its pattern shows in
            // the error list, and the first rule keeps working.
            await site.Post("/admin/manage/urlrewriteitem.aspx?formdo=item", ("OperateTable", "Sys_Rewrite"), ("OperateTable_ID", ""),
                ("R_Name", "b" + u), ("R_From", "^/bad(" + u), ("R_To", "/"), ("R_Order", "0"));
            var bad = Regex.Match(await site.Text("/admin/manage/urlrewritelist.aspx"), "urlrewriteitem.aspx\\?id=(\\d+)\">b" + u).Groups[1].Value;
            Assert.Contains("^/bad(" + u, await site.Text("/admin/function/errorlist.aspx"));
            Assert.Contains("管理登录", await new Site().Text("/" + u + ".html"));
            // Deleting through the list form by id answers with a reload, and the bad rule leaves
            // the list.
            Assert.Contains("reload", await site.Post("/admin/manage/urlrewritelist.aspx?formdo=list", ("OperateTable", "Sys_Rewrite"), ("itemid", bad)));
            Assert.DoesNotContain("b" + u, await site.Text("/admin/manage/urlrewritelist.aspx"));

            // A redirect row answers 301 with its target for any session and stops once its row is
            // deleted by id.
            await site.Post("/admin/manage/redirectitem.aspx?formdo=item", ("OperateTable", "Sys_Redirect"), ("OperateTable_ID", ""),
                ("R_From", "/old-" + u + ".html"), ("R_To", "/new-" + u + ".html"));
            var r = await new Site().Get("/old-" + u + ".html");
            Assert.Equal(HttpStatusCode.MovedPermanently, r.StatusCode);
            Assert.EndsWith("/new-" + u + ".html", Location(r));
            var id = Regex.Match(await site.Text("/admin/manage/301redirect.aspx"), "redirectitem.aspx\\?id=(\\d+)\">/old-" + u).Groups[1].Value;
            Assert.Contains("reload", await site.Post("/admin/manage/301redirect.aspx?formdo=list", ("OperateTable", "Sys_Redirect"), ("itemid", id)));
            Assert.NotEqual(HttpStatusCode.MovedPermanently, (await new Site().Get("/old-" + u + ".html")).StatusCode);

            // A domain row maps a host name to a path: a request with that Host gets the login
            // page, while the normal host's home page does not.
            await site.Post("/admin/manage/domainitem.aspx?formdo=item", ("OperateTable", "Sys_Domain"), ("OperateTable_ID", ""), ("D_Name", u + ".example"), ("D_Url", "/admin/default.aspx"));
            Assert.Contains(u + ".example", await site.Text("/admin/manage/domainlist.aspx"));
            var req = new HttpRequestMessage(HttpMethod.Get, "/");
            req.Headers.Host = u + ".example";
            Assert.Contains("管理登录", await (await site.Http.SendAsync(req)).Content.ReadAsStringAsync());
            Assert.DoesNotContain("管理登录", await new Site().Text("/"));
        }

        [Fact]
        public async Task SavedConstantCsharpFunctionAndFragmentRenderOnFrontPage()
        {
            var site = await Site.Admin();
            var fn = Site.Unique("Fn");
            // Saves a C# function that returns its argument doubled in brackets, so
            // @@Csharp.fn('a')@@ renders [aa].
            await site.Post("/admin/function/csharpitem.aspx?formdo=item", ("OperateTable", "Sys_CSharp"), ("OperateTable_ID", ""),
                ("C_Name", fn), ("C_Content", "public static string " + fn + "(string a){return \"[\"+a+a+\"]\";}"));
            // Constant id 2 holds the robots content; its current text is kept so the finally
            // block can restore it.
            var item = await site.Text("/admin/function/constitem.aspx?id=2");
            Assert.Contains("value=\"RobotsContent\"", item);
            var robots = WebUtility.HtmlDecode(Regex.Match(item, "<textarea name=\"C_Content\">([^<]*)</textarea>").Groups[1].Value);
            try
            {
                // Appends a comment line that calls the function and a @@Temp@@ fragment;
                // robots.txt from a fresh session must keep its Disallow line.
                await site.Post("/admin/function/constitem.aspx?formdo=item", ("OperateTable", "Sys_Const"), ("OperateTable_ID", "2"),
                    ("C_Content", robots + "\n# " + fn + " @@Csharp." + fn + "('a')@@ @@Temp." + fn + "@@"));
                var text = await new Site().Text("/robots.txt");
                Assert.Contains("Disallow: /admin/", text);
                // The fragment does not exist yet, so it renders as nothing and leaves only the
                // trailing space after [aa].
                Assert.Contains("# " + fn + " [aa] ", text);
                await site.Post("/admin/function/tempitem.aspx?formdo=item", ("OperateTable", "Sys_Temp"), ("OperateTable_ID", ""), ("T_Name", fn), ("T_Content", "=" + fn + "="));
                Assert.Contains("[aa] =" + fn + "=", await new Site().Text("/robots.txt"));
                var tid = Regex.Match(await site.Text("/admin/function/templist.aspx"), "tempitem.aspx\\?id=(\\d+)\">" + fn).Groups[1].Value;
                // Deleting the fragment by id takes its text out of robots.txt again.
                await site.Post("/admin/function/templist.aspx?formdo=list", ("OperateTable", "Sys_Temp"), ("itemid", tid));
                Assert.DoesNotContain("=" + fn + "=", await new Site().Text("/robots.txt"));
            }
            finally
            {
                // Runs even if an assert failed: restores the robots text and deletes the function
                // so other tests see the usual robots.txt.
                await site.Post("/admin/function/constitem.aspx?formdo=item", ("OperateTable", "Sys_Const"), ("OperateTable_ID", "2"), ("C_Content", robots));
                var id = Regex.Match(await site.Text("/admin/function/csharplist.aspx"), "csharpitem.aspx\\?id=(\\d+)\">" + fn).Groups[1].Value;
                await site.Post("/admin/function/csharplist.aspx?formdo=list", ("OperateTable", "Sys_CSharp"), ("itemid", id));
            }
            Assert.DoesNotContain(fn, await site.Text("/admin/function/csharplist.aspx"));
        }

        [Fact]
        public async Task TemplateTipErrorAndStartextPages()
        {
            var site = await Site.Admin();
            var u = Site.Unique("t");
            // The shared form handler saves a tip by table name; an unknown table name gets the
            // save-failed reply and is written to the error list.
            await site.Post("/admin/formdo.aspx?formdo=item", ("OperateTable", "Sys_Tip"), ("OperateTable_ID", ""), ("T_Code", u), ("T_Content", "tip"));
            Assert.Contains(u, await site.Text("/admin/function/tiplist.aspx"));
            Assert.Contains("保存失败", await site.Post("/admin/formdo.aspx?formdo=item", ("OperateTable", "No" + u), ("OperateTable_ID", "")));
            Assert.Contains("No" + u, await site.Text("/admin/function/errorlist.aspx"));
            // The startext page is a server form carrying view state.
            var ext = await site.Text("/admin/public/startext.aspx");
            Assert.Contains("id=\"form1\"", ext);
            Assert.Contains("__VIEWSTATE", ext);
        }
    }
}
