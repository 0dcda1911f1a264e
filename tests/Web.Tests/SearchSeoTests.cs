/*
 * Drives the admin search and SEO pages against one shared fixture that is built lazily. Setup
 * logs in once, adds three content rows carrying the run-unique token T, and rebuilds the search
 * index until the first row is findable. Each test awaits Shared.Value first; that runs Setup once
 * and assigns the static client s that Save, Get and Post use. Tests then add their own rows keyed
 * by T and find their ids with Id, which reads the database directly. Count measures search hits
 * by counting result blocks on the public search page.
 */
using System;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Web.Tests;

public class SearchSeoTests
{
    /// <summary>
    /// One token per run. Every row the tests write embeds it, so lookups and assertions don't
    /// collide with data from earlier runs.
    /// </summary>
    static readonly string T = Site.Unique("sq");
    const string S = "/admin/search/", O = "/admin/seo/", W = "/admin/spider/", RP = "ReturnPage";
    /// <summary>
    /// Lazy runs Setup only once even when tests start concurrently. A faulted Setup task is kept,
    /// so every test then fails on it.
    /// </summary>
    static readonly Lazy<Task<Site>> Shared = new(Setup);
    static Site s;

    /// <summary>
    /// max(rowid) picks the newest matching row. When nothing matches, the Python helper prints
    /// str(None), so the result is "None" rather than an empty string.
    /// </summary>
    static string Id(string table, string where) => Site.Sql($"select max(rowid) from {table} where {where}");

    /// <summary>
    /// Puts the OperateTable field first, naming the target table, then posts the rest to the
    /// page's formdo=item handler and returns the reply body.
    /// </summary>
    static Task<string> Save(string page, string table, params (string, string)[] f) =>
        s.Post(page + "?formdo=item", new[] { ("OperateTable", table) }.Concat(f).ToArray());

    /// <summary>
    /// Title and body are the same text, so the row can be found by any term in its title once it
    /// is indexed.
    /// </summary>
    static Task<string> Content(string title) => Save("/admin/formdo.aspx", "User_Content", ("C_Title", title), ("C_Content", title), ("C_Status", "1"));

    static async Task Has(string want, Task<string> page) => Assert.Contains(want, await page);

    static async Task Not(string want, Task<string> page) => Assert.DoesNotContain(want, await page);

    static Task<string> Get(string path) => s.Text(path);

    static async Task<Site> Setup()
    {
        s = await Site.Admin();
        await Content("苹果 " + T + "a");
        await Content("香蕉 " + T + "b");
        await Content("智能手机 " + T + "x-pro");
        await Index(T + "a");
        return s;
    }

    /// <summary>
    /// Requests an index rebuild, then polls the search for wd, up to 80 × 250 ms (20 s). On
    /// timeout it returns quietly and the caller's asserts fail.
    /// </summary>
    static async Task Index(string wd)
    {
        await Get("/admin/ordinary/buildhtml.aspx?do=build&chkindex=2");
        for (int i = 0; i < 80 && await Count(wd) == 0; i++) await Task.Delay(250);
    }

    /// <summary>
    /// tp=5 is the search type every test here uses. wd is escaped so spaces and Chinese text
    /// arrive intact.
    /// </summary>
    static Task<string> Search(string wd) => Get("/search.aspx?tp=5&wd=" + Uri.EscapeDataString(wd));

    /// <summary>
    /// Hits are counted as occurrences of class="result" in the page.
    /// </summary>
    static async Task<int> Count(string wd) => Regex.Matches(await Search(wd), "class=\"result\"").Count;

    [Fact]
    public async Task QuickResults()
    {
        await Shared.Value;
        string k = T + "a", z = "测试" + k;
        // Two keys in one field, separated by CRLF, are saved as two separate entries.
        await Has(RP, Save(S + "fasttipitem.aspx", "Sys_FastResult", ("F_Key", k + "\r\n" + z)));
        await Has("已经存在", Save(S + "fasttipitem.aspx", "Sys_FastResult", ("F_Key", k)));
        var list = await Get(S + "fasttiplist.aspx");
        // Columns are key, an initials form and a number. That number is 1 for k, which Setup's
        // first row matches, and 0 for z; z's initials form is "cs" followed by the token.
        Assert.Contains(">" + k + "</a></td><td>" + k + "</td><td>1</td>", list);
        Assert.Contains(">" + z + "</a></td><td>cs" + k + "</td><td>0</td>", list);
        // The upper-case initials prefix still finds z, so this lookup ignores case.
        await Has(z, Get("/operate.aspx?sel=5&key=CS" + T));
        var id = Id("Sys_FastResult", $"F_Key='{z}'");
        // remove=1 only flags the row with F_Deleted=1, and the same lookup then returns an empty
        // body.
        await Has("reload", s.Post(S + "fasttiplist.aspx?formdo=list&remove=1", ("OperateTable", "Sys_FastResult"), ("itemid", id)));
        Assert.Equal("1", Site.Sql("select F_Deleted from Sys_FastResult where F_ID=" + id));
        Assert.Equal("", await Get("/operate.aspx?sel=5&key=cs" + T));
    }

    [Fact]
    public async Task FlaggedKeys()
    {
        await Shared.Value;
        await Has(RP, Save(S + "errorkeysitem.aspx", "Sys_ErrorKeys", ("E_Name", T + "b")));
        await Has("已经存在", Save(S + "errorkeysitem.aspx", "Sys_ErrorKeys", ("E_Name", T + "b")));
        // A flagged key comes back wrapped in the red span on its own results page.
        await Has("<span class=\"red\">" + T + "b</span>", Search(T + "b"));
    }

    [Fact]
    public async Task ThesaurusWidensSearch()
    {
        await Shared.Value;
        Assert.Equal(1, await Count(T + "a"));
        // Listing T+b as a synonym of T+a makes each term match both rows; the two counts below
        // check both directions.
        await Has(RP, Save(S + "thesaurusitem.aspx", "Sys_Thesaurus", ("T_Name", T + "a"), ("T_Words", "q" + T + "," + T + "b")));
        Assert.Equal(2, await Count(T + "a"));
        Assert.Equal(2, await Count(T + "b"));
        // Deleting the entry from the list restores single-row matching.
        await s.Post(S + "thesauruslist.aspx?formdo=list", ("OperateTable", "Sys_Thesaurus"), ("itemid", Id("Sys_Thesaurus", $"T_Name='{T}a'")));
        Assert.Equal(1, await Count(T + "a"));
    }

    [Fact]
    public async Task ManualResultFirstAndSearchInfo()
    {
        await Shared.Value;
        // key combines T+a with the first row's Chinese word, so it matches that row alone. idB is
        // the second Setup row.
        string key = T + "a 苹果", idB = Id("User_Content", $"C_Title='香蕉 {T}b'");
        Assert.Equal(1, await Count(key));
        await Has(RP, Save(S + "manualresultitem.aspx", "Sys_CustomRusult", ("C_Key", key), ("C_IDList", "2_" + idB + "#0")));
        // Splitting on the result marker yields the text before the first result plus one piece
        // per result. Length 3 therefore means two hits, with the pinned row first and the natural
        // match second.
        var r = (await Search(key)).Split("class=\"result\"");
        Assert.True(r.Length == 3 && r[1].Contains("香蕉") && r[2].Contains(T + "a"));
        await Has("资讯 香蕉 " + T + "b", Get(S + "manualresultitem.aspx?id=" + Id("Sys_CustomRusult", $"C_Key='{key}'")));
        // Search info attaches raw HTML to a key, and that HTML must appear unescaped on the key's
        // results page.
        await Has(RP, Save(S + "searchinfoitem.aspx", "Sys_SearchInfo", ("S_Key", T + "b"), ("S_CID", idB), ("S_Content", "<p class=\"info\">i" + T + "</p>")));
        await Has("<p class=\"info\">i" + T, Search(T + "b"));
        var si = Id("Sys_SearchInfo", $"S_Key='{T}b'");
        await Has(">香蕉 " + T + "b</a>", Get(S + "searchinfoitem.aspx?id=" + si));
        // After deletion the snippet no longer appears in searches.
        await Has("reload", s.Post(S + "searchinfolist.aspx?formdo=list", ("OperateTable", "Sys_SearchInfo"), ("itemid", si)));
        await Not("i" + T, Search(T + "b"));
        // Related keys saved for T+a show up as links on its results page.
        await Has(RP, Save(S + "relationkeys.aspx", "Sys_RelationKeys", ("R_Key", T + "a"), ("R_Keys", "r" + T)));
        await Has("r" + T, Get(S + "relationkeyslist.aspx"));
        await Has(">r" + T + "</a>", Search(T + "a"));
    }

    [Fact]
    public async Task UserKeysRangesAndFavourites()
    {
        await Shared.Value;
        // This search records T+a in the user-keyword log that the range filters below read.
        await Search(T + "a");
        // l is the list URL prefix; a adds keyword T+u with a plain GET.
        string day = $"{DateTime.Now:yyyy-MM-dd}", l = S + "userkeyslist.aspx?", a = l + "do=add&Key=" + T + "u";
        // Per these asserts, rang=10 and rang=6 bounded to today both include today's search.
        // rang=1, and rang=5 with yesterday's date, exclude it. rang=6 with empty bounds includes
        // it.
        await Has("<td>" + T + "a</td>", Get(l + "rang=10"));
        await Has("<td>" + T + "a</td>", Get(l + $"rang=6&from={day}&to={day}"));
        await Not(T, Get(l + "rang=1"));
        await Not(T, Get(l + $"rang=5&date={DateTime.Now.AddDays(-1):yyyy-MM-dd}"));
        await Has("<td>" + T + "a</td>", Get(l + "rang=6&from=&to="));
        // The first add answers reload, a repeat reports the duplicate message, and the added key
        // then appears in the quick lookup.
        await Has("reload", Get(a));
        await Has("已经存在", Get(a));
        await Has(T + "u", Get("/operate.aspx?sel=5&key=" + T + "u"));
        await Has("加入快速结果", Get(S + "userkey.aspx"));
        // A random class isolates this run's favourites; the neighbouring class c+1 must not show
        // them.
        int c = Random.Shared.Next(100000, 999999);
        // The favourite is recorded by a new, anonymous client, not by the admin session.
        await new Site().Text($"/operate.aspx?sel=15&href=/f{T}.html&name=f{T}&type=0&class={c}");
        await Has(">f" + T + "</a>", Get(S + "favouritelist.aspx?class=" + c));
        await Not(T, Get(S + "favouritelist.aspx?class=" + (c + 1)));
    }

    [Fact]
    public async Task VisitedKeyToClient()
    {
        await Shared.Value;
        var v = new Site();
        // A search-engine referrer carrying wd=v+T makes this visit record that keyword.
        v.Http.DefaultRequestHeaders.Referrer = new Uri("http://www.baidu.com/s?wd=v" + T);
        await v.Text("/default.aspx");
        await Has("<td>v" + T + "</td>", Get(S + "sekeys.aspx"));
        var id = Id("Sys_VisitedReport", $"V_Key='v{T}'");
        await Has("www.baidu.com", Get(S + "sekeysitem.aspx?id=" + id));
        await Has(RP, s.Post(S + "sekeysitem.aspx?formdo=item", ("OperateTable", "Sys_VisitedReport"), ("OperateTable_ID", id), ("V_Memo", "m" + T)));
        await Has("<td>m" + T + "</td>", Get(S + "sekeyslist.aspx?rang=10"));
        // Client=1 switches the same page to creating a client from the visit. The contact row
        // must then link the new client id and the visit id, which the Sql check below confirms.
        await Has(RP, s.Post(S + "sekeysitem.aspx?formdo=item&Client=1", ("C_ID", "0"), ("C_CID", "0"), ("V_ID", id), ("C_Session", T), ("C_Name", "c" + T), ("C_CMemo", "talk" + T)));
        await Has("<td>c" + T + " <span class='red'>咨询</span></td>", Get(S + "sekeyslist.aspx?rang=10"));
        var cid = Id("sys_Client", $"C_Name='c{T}'");
        // Site.Sql joins columns with a pipe, so the expected value is client id|visit id.
        Assert.Equal(cid + "|" + id, Site.Sql($"select C_CID,C_VID from Sys_ClientContact where C_Memo='talk{T}'"));
        await Has(">c" + T + "</a>", Get(S + "selectclient.aspx"));
        await Has("<td>c" + T + "</td><td>talk" + T + "</td><td>admin</td>", Get(O + "clientcontactlist.aspx?cid=" + cid));
        await Has("联系记录：c" + T, Get(O + "clientcontactitem.aspx?cid=" + cid));
    }

    [Fact]
    public async Task SeoListItemData()
    {
        await Shared.Value;
        await Save("/admin/formdo.aspx", "Sys_SEO", ("S_Name", "s" + T));
        var sid = Id("Sys_SEO", $"S_Name='s{T}'");
        await Has("name=\"D_SID\" value=\"" + sid + "\"", Get(O + "seodataitem.aspx?sid=" + sid));
        // Two rank rows on different days. The list shows 4, the later day's rank, and the detail
        // page still shows the earlier date.
        await Save("/admin/formdo.aspx", "Sys_SEOData", ("D_SID", sid), ("D_Time", "2020-01-01"), ("D_Rank", "9"));
        await Save("/admin/formdo.aspx", "Sys_SEOData", ("D_SID", sid), ("D_Time", "2020-01-02"), ("D_Rank", "4"));
        await Has(">s" + T + "</a></td><td></td><td></td><td>4</td>", Get(O + "seolist.aspx"));
        await Has("2020-01-01", Get(O + "seoitem.aspx?id=" + sid));
        await Has("排名数据 s" + T, Get(O + "seodataitem.aspx?id=" + Id("Sys_SEOData", "D_SID=" + sid)));
        await Has("reload", s.Post(O + "seolist.aspx?formdo=list", ("OperateTable", "Sys_SEO"), ("itemid", sid)));
        // Deleting the SEO entry must also remove its data rows, so both counts come back 0.
        Assert.Equal("0|0", Site.Sql($"select count(*),(select count(*) from Sys_SEO where S_ID={sid}) from Sys_SEOData where D_SID={sid}"));
    }

    [Fact]
    public async Task SpiderVisits()
    {
        await Shared.Value;
        var b = new Site();
        // The crawler user agent puts this visit in the spider log. Per the asserts, rang=2
        // includes it and rang=4 does not.
        b.Http.DefaultRequestHeaders.UserAgent.ParseAdd("Mozilla/5.0 (compatible; Googlebot/2.1)");
        await b.Text("/default.aspx?p=" + T);
        await Has(T, Get(O + "spiderlist.aspx?rang=2"));
        await Not(T, Get(O + "spiderlist.aspx?rang=4"));
        await Has(T, Get(O + "spidersearch.aspx"));
        // The bot filter separates crawlers: one hit for the matching bot and none for a different
        // one.
        await Has("共 1 条", Get(O + "spidersearch.aspx?bot=googlebot&url=" + T));
        await Has("共 0 条", Get(O + "spidersearch.aspx?bot=baiduspider&url=" + T));
    }

    [Fact]
    public async Task CollectionSites()
    {
        await Shared.Value;
        (string, string)[] f = { ("C_Name", "w" + T), ("C_Type", "0"), ("W_Url", "u"), ("W_UrlReg", "r1"), ("W_ForbiddenUrl", "f1"), ("WUrlReg", ""), ("WForbiddenUrl", "") };
        await Has(RP, Save(W + "webitem.aspx", "Sys_Collection", f));
        // A second insert with identical values is refused as a duplicate.
        await Has("有重复", Save(W + "webitem.aspx", "Sys_Collection", f));
        var id = Id("Sys_Collection", $"C_Name='w{T}'");
        string x = "select C_Type,C_XML from Sys_Collection where C_ID=" + id;
        Assert.StartsWith("0|<W_Modify>1</W_Modify>", Site.Sql(x));
        // The edit form fills the WUrlReg input from the stored W_UrlReg value.
        await Has("name=\"WUrlReg\" value=\"r1\"", Get(W + "webitem.aspx?id=" + id));
        // When the two W-less copies match the stored values, the saved XML has W_Modify 0 and the
        // W_ fields written out.
        f[5] = ("WUrlReg", "r1"); f[6] = ("WForbiddenUrl", "f1");
        Task Edit() => Save(W + "webitem.aspx", "Sys_Collection", f.Append(("OperateTable_ID", id)).ToArray());
        await Edit();
        Assert.Equal("0|<W_Modify>0</W_Modify><W_Url>u</W_Url><W_UrlReg>r1</W_UrlReg><W_ForbiddenUrl>f1</W_ForbiddenUrl>", Site.Sql(x));
        // With C_Type 2 and W_Url swapped for W_Keys, the XML keeps only W_Keys, even though
        // W_UrlReg is still posted.
        f[1] = ("C_Type", "2"); f[2] = ("W_Keys", "k" + T);
        await Edit();
        Assert.Equal("2|<W_Keys>k" + T + "</W_Keys>", Site.Sql(x));
        await Has(">w" + T + "</a>", Get(W + "weblist.aspx"));
    }

    [Fact]
    public async Task DictionaryAndSegmenter()
    {
        await Shared.Value;
        // These asserts pin the current segmentation. The full title matches, while a shorter
        // first word and the token without its suffix do not.
        Assert.Equal(1, await Count("智能手机 " + T + "x-pro"));
        Assert.Equal(0, await Count("智能 " + T + "x-pro"));
        Assert.Equal(0, await Count(T + "x"));
        // Keeps the current dictionary text, HTML-decoded from the textarea, to put it back at the
        // end. If an assert fails first, the added word stays in the dictionary.
        var old = WebUtility.HtmlDecode(Regex.Match(await Get(W + "dict.aspx"), "<textarea name=\"text\">([^<]*)<").Groups[1].Value);
        // Four random characters from that code-point range make a word that is unlikely to be in
        // the dictionary already.
        var word = new string(Enumerable.Range(0, 4).Select(_ => (char)Random.Shared.Next(0x5000, 0x8fff)).ToArray());
        await Has("保存完成", s.Post(W + "dict.aspx?formdo=item", ("text", old + "\r\n" + word)));
        await Content(word + T + "d");
        // Reindexes so the new row is segmented with the updated dictionary.
        await Index(T + "d");
        await Has("<em>" + word + "</em>", Search(word));
        // Its first two characters plus the token find nothing, so the new word is kept whole
        // rather than split.
        Assert.Equal(0, await Count(word.Substring(0, 2) + T + "d"));
        await s.Post(W + "dict.aspx?formdo=item", ("text", old));
    }
}
