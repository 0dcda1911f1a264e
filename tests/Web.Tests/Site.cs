/*
 * Provides a cookie-keeping HTTP client per instance for the site at SITE_URL, plus static access
 * to the site's files under SITE_DIR and its SQLite database. Admin is the usual entry point: it
 * runs the install step when the admin home redirects, then logs in, so later requests on that
 * instance carry the session cookie. Sql starts python3 once per query, which lets tests read rows
 * that the pages wrote.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Web.Tests
{
    // A browser-like client of the running site (SITE_URL), with its own cookies (session).
    public class Site
    {
        public static readonly string Url = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://localhost:8080";
        /// <summary>
        /// The default path is relative to the test process's working directory.
        /// </summary>
        public static readonly string Dir = Environment.GetEnvironmentVariable("SITE_DIR") ?? "../../../../../site";
        public const string AdminName = "admin";
        public const string AdminPassword = "admin123";
        public readonly HttpClient Http;

        public Site()
        {
            // Redirects are not followed, so callers see 302 responses directly; Admin relies on
            // this to detect the install step.
            Http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer(), AllowAutoRedirect = false }) { BaseAddress = new Uri(Url) };
        }

        public async Task<HttpResponseMessage> Get(string path) => await Http.GetAsync(path);

        /// <summary>
        /// Returns the body whatever the status code.
        /// </summary>
        public async Task<string> Text(string path) => await (await Http.GetAsync(path)).Content.ReadAsStringAsync();

        public async Task<string> Post(string path, params (string, string)[] fields)
        {
            // Keys are form-url-encoded in order and duplicates are kept, which lets a caller send
            // one field twice.
            var form = new FormUrlEncodedContent(Array.ConvertAll(fields, f => new KeyValuePair<string, string>(f.Item1, f.Item2)));
            return await (await Http.PostAsync(path, form)).Content.ReadAsStringAsync();
        }

        // Queries the served site's database directly (python3's sqlite3, each statement committed), rows as "a|b" lines.
        public static string Sql(string q)
        {
            // The database path and the query go in as argv rather than inside the script, so the
            // query needs no quoting. isolation_level=None means autocommit, and str prints NULL
            // as "None".
            using var p = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("python3", new[] { "-c", "import sqlite3,sys;[print('|'.join(map(str,r))) for r in sqlite3.connect(sys.argv[1],timeout=30,isolation_level=None).execute(sys.argv[2])]", Dir + "/data/site.db", q }) { RedirectStandardOutput = true });
            // Rows are separated by newlines. Trim drops the final one, and a query with no rows
            // gives an empty string.
            return p.StandardOutput.ReadToEnd().Trim();
        }

        /// <summary>
        /// Appends the first 8 hex digits of a new GUID, so "t" becomes "t" followed by eight
        /// lowercase hex characters.
        /// </summary>
        public static string Unique(string s) => s + Guid.NewGuid().ToString("N").Substring(0, 8);

        // Installs the site once (through /admin/initial.aspx), then logs this client in.
        public static async Task<Site> Admin()
        {
            var site = new Site();
            // Any redirect from the admin home triggers the install step; a non-redirect skips
            // straight to login.
            if ((await site.Get("/admin/default.aspx")).StatusCode == HttpStatusCode.Redirect)
            {
                // Scrapes the install code from its input field. If the field is missing the code
                // is empty and the post still goes ahead.
                var code = Regex.Match(await site.Text("/admin/initial.aspx"), "name=\"code\" size=\"40\" value=\"(\\w+)\"").Groups[1].Value;
                await site.Post("/admin/initial.aspx?do=change", ("code", code), ("user", AdminName), ("password", AdminPassword));
            }
            var login = await site.Post("/admin/default.aspx?do=login", ("user", AdminName), ("password", AdminPassword));
            // Login counts as successful only if the reply mentions the platform page's path.
            Assert.Contains("/admin/platform.aspx", login);
            return site;
        }
    }
}
