/*
 * Runs a Lucene keyword search over an on-disk index and renders paged HTML results. AddPhrase and
 * AddOtherQuery build up one BooleanQuery. RunSearch, or StartSearch directly, adds the type
 * filter and searches with a reader taken from a static per-path cache. It keeps the hits and
 * searcher for DocumentId and rendering. Hand-picked results from StaticSearch are excluded from
 * the index query and shown ahead of the index hits on page 1, so page offsets are shifted by
 * their count. Query words and ErrorKeys keys are highlighted in titles and snippets.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using Lucene.Net.Documents;
using Lucene.Net.Index;
using Lucene.Net.Search;

namespace WebCode
{
    public class SearchManager
    {
        /// <summary>
        /// Readers shared by all instances, keyed by full index path. Every access happens under a
        /// lock on this dictionary, and Reset empties it so later searches reopen the index.
        /// </summary>
        private static Dictionary<string, DirectoryReader> o_readers = new Dictionary<string, DirectoryReader>();
        private string s_path = GetPath("index");
        private string s_key = "";
        /// <summary>
        /// Type filter value; "5" and empty add no c_type clause in StartSearch.
        /// </summary>
        private string s_type = "5";
        private string s_template = "<div class=\"result\"><h3><a href=\"@href@\" target=\"_blank\">@title@</a></h3><p>@content@</p><span class=\"d\">@date@ - @class@</span></div>";
        /// <summary>
        /// Every search word plus its thesaurus alternatives, in insertion order. Used for
        /// highlighting, and its first entry positions the snippet in Render.
        /// </summary>
        private List<string> o_words = new List<string>();
        private BooleanQuery o_query = new BooleanQuery();
        private IndexSearcher o_searcher;
        private ScoreDoc[] o_hits = new ScoreDoc[0];
        /// <summary>
        /// Set by StartSearch so RunSearch builds and runs the query only once per instance; later
        /// pages reuse the stored hits.
        /// </summary>
        private bool b_run;
        public int SummaryCount = 200;
        public Sort ResultSort;
        public int ResultCount;
        public int CustomCount;

        public static string GetPath(string s_folder)
        {
            // Joins the app root (empty outside a hosted app), the IndexPath setting with
            // backslashes turned to slashes and outer slashes trimmed, and the folder; e.g.
            // IndexPath "\data\" becomes "data" before joining with the root and "index".
            return System.IO.Path.Combine(HttpRuntime.AppDomainAppPath ?? "", function.GetConfigValue("IndexPath").Replace('\\', '/').Trim('/'), s_folder);
        }

        public static string[] Words(string s_text)
        {
            // Lower-cases, segments and splits on spaces with empties dropped, so null or blank
            // input yields an empty array.
            return new SearchEngine.Segments.Segment().SegmentText((s_text ?? "").ToLower()).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        }

        internal static void Reset() { lock (o_readers) o_readers.Clear(); }

        private static DirectoryReader GetReader(string s_path)
        {
            lock (o_readers)
            {
                DirectoryReader o_reader;
                // A missing directory evicts any cached reader so a deleted index stops being
                // served. An existing directory opens a reader only when none is cached and Lucene
                // finds an index there.
                if (!System.IO.Directory.Exists(s_path)) o_readers.Remove(s_path);
                else if (!o_readers.TryGetValue(s_path, out o_reader) && DirectoryReader.IndexExists(Lucene.Net.Store.FSDirectory.Open(s_path)))
                    o_readers[s_path] = DirectoryReader.Open(Lucene.Net.Store.FSDirectory.Open(s_path));
                // Null means no index at this path, which StartSearch treats as no results.
                return o_readers.TryGetValue(s_path, out o_reader) ? o_reader : null;
            }
        }

        public void SetNewPath(string s_folder) { s_path = GetPath(s_folder); }

        public void SetTemplate(string s_html) { s_template = s_html; }

        public void AddOtherQuery(Query o_other, Occur o_occur) { o_query.Add(o_other, o_occur); }

        public void AddPhrase(string s_words)
        {
            // Only the first phrase that trims to non-empty becomes the key used for custom
            // results, search info and logging.
            if (s_key == "") s_key = (s_words ?? "").Trim();
            foreach (string s_word in Words(s_words))
            {
                // Each segmented word is required (MUST), but the word or any of its thesaurus
                // entries can satisfy it (SHOULD); e.g. word a with synonyms b and c needs a, b or
                // c.
                BooleanQuery o_group = new BooleanQuery();
                List<string> o_list = SysThesaurus.GetInstance().Get(s_word);
                o_list.Insert(0, s_word);
                foreach (string s_one in o_list)
                {
                    o_group.Add(WordQuery(s_one), Occur.SHOULD);
                    o_words.Add(s_one);
                }
                o_query.Add(o_group, Occur.MUST);
            }
        }

        private static Query WordQuery(string s_text)
        {
            // An entry may itself segment into several words. All of them must appear, each in
            // either title or content.
            BooleanQuery o_all = new BooleanQuery();
            foreach (string s_word in Words(s_text))
            {
                BooleanQuery o_one = new BooleanQuery();
                o_one.Add(new TermQuery(new Term("title", s_word)), Occur.SHOULD);
                o_one.Add(new TermQuery(new Term("content", s_word)), Occur.SHOULD);
                o_all.Add(o_one, Occur.MUST);
            }
            return o_all;
        }

        public void StartSearch()
        {
            b_run = true;
            // RunSearch sets s_type before calling this, and GetSearchCount sets it on a fresh
            // instance.
            if (s_type != "5" && s_type != "") o_query.Add(new TermQuery(new Term("c_type", s_type)), Occur.MUST);
            try
            {
                DirectoryReader o_reader = GetReader(s_path);
                if (o_reader == null) return;
                o_searcher = new IndexSearcher(o_reader);
                // Requests up to every document so the hit array covers the whole result. Max
                // keeps the requested count positive for an empty index.
                int i_max = Math.Max(1, o_reader.MaxDoc);
                TopDocs o_docs = ResultSort == null ? o_searcher.Search(o_query, i_max) : o_searcher.Search(o_query, i_max, ResultSort);
                o_hits = o_docs.ScoreDocs;
                ResultCount = o_docs.TotalHits;
            }
            catch (Exception ex)
            {
                // A failure is logged with the key and leaves the hits as they were (empty on a
                // first run), so the page renders as no results.
                TempLog.GetLogger("SearchManager").WriteLog(s_key + " | error=" + ex.Message);
            }
        }

        public string DocumentId(int i_index)
        {
            // An out-of-range index returns an empty string. Hits are in ranked order, or in
            // ResultSort order when that is set.
            return i_index >= 0 && i_index < o_hits.Length ? o_searcher.Doc(o_hits[i_index].Doc).Get("id") : "";
        }

        public string RunSearch(int i_page, int i_size, string s_type)
        {
            // Custom results are looked up on every call, so CustomCount matches what page 1
            // prepends even when the search itself is reused.
            List<string[]> o_custom = StaticSearch.GetInstance().GetResult(s_key);
            CustomCount = o_custom.Count;
            if (!b_run)
            {
                this.s_type = s_type;
                // Hand-picked documents are excluded from the index search by their "2_"-prefixed
                // id so they don't appear twice.
                foreach (string[] o_one in o_custom) o_query.Add(new TermQuery(new Term("id", "2_" + o_one[0])), Occur.MUST_NOT);
                StartSearch();
            }
            List<string> o_marks = new List<string>(o_words);
            o_marks.AddRange(ErrorKeys.GetInstance().Keys());
            // Longest terms come first so the alternation prefers them; e.g. "abc" is wrapped
            // whole instead of only its prefix "ab".
            o_marks.Sort((a, b) => b.Length - a.Length);
            Regex o_mark = o_marks.Count == 0 ? null : new Regex(string.Join("|", o_marks.ConvertAll(Regex.Escape)), RegexOptions.IgnoreCase);
            StringBuilder sb = new StringBuilder();
            // Index hits start after the custom results. With 10 per page and 3 custom results,
            // page 1 shows hits 0..6 and page 2 shows hits 7..16. Max clamps the start at 0.
            for (int i = Math.Max(0, (i_page - 1) * i_size - CustomCount); i < i_page * i_size - CustomCount && i < o_hits.Length; i++)
            {
                Document o_doc = o_searcher.Doc(o_hits[i].Doc);
                sb.Append(Render(new[] { o_doc.Get("id").Replace("2_", ""), o_doc.Get("title"), o_doc.Get("href"), o_doc.Get("content"), o_doc.Get("date"), o_doc.Get("class") }, o_mark));
            }
            // Page 1 gets search info for the key and the rendered custom results inserted ahead
            // of the index hits, but only when at least one result of either kind exists.
            if (i_page == 1 && sb.Length + CustomCount > 0)
            {
                StringBuilder o_top = new StringBuilder(string.Join("", SysSearchInfo.GetInstance().Get(s_key)));
                foreach (string[] o_one in o_custom) o_top.Append(Render(o_one, o_mark));
                sb.Insert(0, o_top.ToString());
            }
            return sb.ToString();
        }

        private string Render(string[] o_item, Regex o_mark)
        {
            // o_item is ordered id, title, href, content, date, class, matching both the rows
            // built in RunSearch and those from StaticSearch.
            string s_content = o_item[3] ?? "";
            if (s_content.Length > SummaryCount)
            {
                // Long content is cut to SummaryCount characters starting 20 before the first
                // query word. A missing word gives -21, so the start clamps to 0, and Min keeps
                // the window inside the text; e.g. length 500, SummaryCount 200 and the word at
                // 450 give start 430, lowered to 300.
                int i_start = o_words.Count == 0 ? 0 : s_content.IndexOf(o_words[0], StringComparison.OrdinalIgnoreCase) - 20;
                s_content = s_content.Substring(Math.Max(0, Math.Min(i_start, s_content.Length - SummaryCount)), SummaryCount) + "...";
            }
            return s_template.Replace("@id@", o_item[0]).Replace("@href@", o_item[2]).Replace("@date@", function.GetDate(o_item[4])).Replace("@class@", o_item[5])
                .Replace("@title@", Mark(o_item[1], o_mark)).Replace("@content@", Mark(s_content, o_mark));
        }

        private string Mark(string s_text, Regex o_mark)
        {
            // Matches that ErrorKeys reports entries for are wrapped in a red span; all other
            // matches are wrapped in em.
            return o_mark == null ? s_text : o_mark.Replace(s_text ?? "", m => ErrorKeys.GetInstance().Get(m.Value).Count > 0 ? "<span class=\"red\">" + m.Value + "</span>" : "<em>" + m.Value + "</em>");
        }

        public string NoFind() { return "<div class=\"nofind\">抱歉，没有找到与“<em>@key@</em>”相关的网页。</div>"; }

        public List<string> GetRight(string s_key) { return SysRelationKeys.GetInstance().Get(s_key); }

        public int GetSearchCount(string s_key, string s_type)
        {
            // A separate instance shares this index path but leaves this instance's query, hits
            // and run flag untouched.
            SearchManager sm = new SearchManager();
            sm.s_path = s_path;
            sm.s_type = s_type;
            sm.AddPhrase(s_key);
            sm.StartSearch();
            return sm.ResultCount;
        }
    }
}
