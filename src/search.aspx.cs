/*
 * Search page. Page_Load sets the key, type, page and size fields, and the public methods build
 * HTML from them. A wd of the form CN-… that matches a content number redirects to that content.
 * When GetBot is true, NoFind is called and the response ends, except on page 1 while SearchResult
 * is 1. Type 5 searches a typed or base64 key with ten results per page, while other types use the
 * referrer key with five results on page 1. CustomShowResult runs the Lucene search, logs
 * first-page searches to User_Keys and appends paging.
 */
using System;
using System.Data;
using System.Web;
using System.Text.RegularExpressions;
using System.Text;
using WebCode;
using SearchEngine;

public partial class search : searchPT {
	protected void Page_Load(object sender, EventArgs e) {
		Match m;
		// Any wd containing 'CN-' in any case matches, but the lookup compares c_number with the
		// whole wd. For 'abcCN-5' it queries 'abcCN-5' and passes number=5.
		m = Regex.Match(Para("wd"), "CN-(?<id>.*)", RegexOptions.IgnoreCase);
		if (m.Groups["id"].ToString() != "") {
			string number = m.Groups["id"].ToString();
			string contentID = ds.GetDataString("select top 1 c_id from user_content where c_number='" + Para("wd").Replace("'", "''") + "'", "@c_id@");
			if (!string.IsNullOrEmpty(contentID)) {
				Response.Redirect("/content.aspx?id=" + contentID + "&number=" + number);
				Response.End();
			}
		}
		i_type = WebCode.function.GetNumber(Para("tp"));
		i_page = WebCode.function.GetNumber(Para("pn"));
		if (i_page == 0) { i_page = 1; }
		if (WebCode.function.GetBot()) {
			if (!(i_page == 1 && WebCode.function.GetSysData("SearchResult") == "1")) {
				WebCode.function.NoFind();
				Response.End();
			}
		}
		if (i_type == 5) {
			s_key = Para("wd").Replace("'","");
			//获取BASE64编码的关键字
			if (Para("base64") == "1") {
				string ss = "";
				s_key = "";
				// The key is the text after /key/ at the end of the original URL, with an optional
				// trailing slash. It is base64-decoded with the default encoding.
				m = Regex.Match(Request.Url.OriginalString, "/key/(?<name>.*?)/?$");
				if (m != null) {
					ss = m.Groups["name"].ToString();
					s_key = Encoding.Default.GetString(Convert.FromBase64String(ss));
				}
			}
			i_size = 10;
			// An empty key, after removing quotes or decoding, redirects to the home page.
			if (string.IsNullOrEmpty(s_key)) {
				Response.Redirect("/");
				return;
			}
		}
		else {
			s_key = GetReferrerKey();
			s_id = Para("id");
			i_size = 5;
			i_page = 1;
		}
	}

	public string GetSearchCount(string s_in) {
		string s_ext = Para("ext").Replace(",", " ");
		string[] s_temp = ts.TranslateAll(@"@@Const.SearchTo(" + s_in + ")@@").Split('|');
		string s_name = s_temp[0];
		string s_back = s_temp[1];
		SearchManager sm = new SearchManager();
		int i_cnt = sm.GetSearchCount(s_key + " " + s_ext + " " + s_name, "5");
		if (i_cnt > 0) {
			s_ext = Regex.Replace(s_ext, s_name.Substring(0, 1) + @"\d+", s_name);
			s_back = s_back.Replace("@para3@", "(" + i_cnt + ")");
			return s_back;
		}
		return "";
	}

	/// <summary>
	/// Builds breadcrumb items, at most ten. Each level i adds q{i}, its value and its ext token to
	/// the previous link, so every link narrows further. The loop stops after the last present q,
	/// and an item with no following q gets atomz_last.
	/// </summary>
	public string GetSearchList() {
		StringBuilder sb = new StringBuilder();
		string s_url = "/search.aspx?tp=5&wd="+Server.UrlEncode(Para("wd"))+"&ord="+Server.UrlEncode(Para("ord"));
		string s_ext = "";
		string s_para = "";
		for (int i = 0; i < 10; i++) {
			string s_one = s_url;
			string s_li = "class='atomz_last'";
			string s_m = "";
			if (Para("q"+(i+1)) != "") {
				s_li = "";
			}
			if (i == 0) {
				s_para = "";
				sb.Append("<li "+s_li+"><a href='" + s_one + "'>" + Server.HtmlEncode(Para("wd")) + "</a><span  class='lastspan'> &gt; </span></li>");
			}
			else {
				// q{i} names another parameter that holds the label, so q1=color&color=red labels
				// the item 'red'.
				s_m = Para(Para("q" + i));
				// Picks the q name followed by digits out of ext, so ext 'color12,size3' with
				// q1=color gives 'color12'.
				string s_ext_m = Regex.Match(Para("ext"), @"(?<ext>"+Regex.Escape(Para("q" + i))+@"\d+)").Groups["ext"].ToString();
				s_ext = s_ext + " " + s_ext_m;
				s_para = s_para + "&q" + i + "=" + Server.UrlEncode(Para("q" + i)) + "&" + Server.UrlEncode(Para("q" + i)) + "=" + Server.UrlEncode(s_m);
				s_one = s_one + s_para + "&ext=" + Server.UrlEncode(s_ext);
				// A currency sign followed by digits is wrapped in a price span, so '$20' becomes
				// <span price="20" class="price">$20</span>.
				s_m = System.Text.RegularExpressions.Regex.Replace(Server.HtmlEncode(s_m), @"(€|\$|£)(\d+)", "<span price=\"$2\" class=\"price\">$1$2</span>", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
				sb.Append("<li " + s_li + "><a href=\"" + s_one + "\">" + s_m + "</a><span class='lastspan'> &gt; </span></li>");
			}
			if (Para("q" + (i + 1)) == "") {
				break;
			}
		}
		return sb.ToString();
	}

	public SearchResult CustomShowResult(string s_temp, int i_size) {
		SearchResult sr = new SearchResult();
		string s_ord = Para("ord");
		string s_ext = Para("ext").Replace(",", " ");
		SearchManager sm = new SearchManager();
		sm.SetNewPath("index");
		sm.AddPhrase(s_key + " " + s_ext);
		if (s_ord == "") {
			s_ord = "c_commend desc";
		}
		string[] o_temp = s_ord.ToLower().Split(' ');
		StringBuilder sb = new StringBuilder();
		sm.ResultSort = new Lucene.Net.Search.Sort(new Lucene.Net.Search.SortField(o_temp[0], Lucene.Net.Search.SortFieldType.STRING, (o_temp.Length > 1 && o_temp[1].IndexOf("desc") > -1)));
		String result = sm.RunSearch(i_page, i_size, i_type.ToString());
		result = s_temp.Replace("@content@", result);
		sb.Append(result);
		sr.Count = sm.ResultCount;
		// Only page 1 of a request for which GetBot is false is logged, and K_Count stores the
		// result count plus the custom count.
		if (i_page == 1 && !WebCode.function.GetBot()) {
			Table dt = new Table("User_Keys");
			dt["K_Name"] = s_key;
			dt["K_Type"] = WebCode.function.GetNumber(Para("ct")).ToString();
			dt["K_Time"] = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
			dt["K_IP"] = Request.UserHostAddress;
			dt["K_Count"] = (sm.ResultCount + sm.CustomCount).ToString();
			dt.Add();
		}
		if (!WebCode.function.GetBot()) {
			// The page count is the total over size rounded up, so 23 results at 10 per page give
			// 3 pages.
			sb.Append("<div id=\"divpage\">" + WebCode.function.GetNumberPage("/search.aspx?" + GetParameter("pn") + "&pn=@pagenumber@", i_page, WebCode.function.Ceil((double)(sm.ResultCount + sm.CustomCount) / i_size)) + "</div>");
		}
		sr.Result = sb.ToString();
		return sr;
	}

	public string GetTopKeys() {
		// Each non-empty line is either 'keyword' or 'keyword,link'. Without a link, the keyword
		// points to a type-5 search, and the keyword text is written without encoding.
		string s_topkeys = WebCode.function.ReadText("/template/topkeys.inc");
		StringBuilder sb = new StringBuilder();
		string[] s = System.Text.RegularExpressions.Regex.Split(s_topkeys, "\r\n");
		for (int i = 0; i < s.Length; i++) {
			if (!string.IsNullOrEmpty(s[i])) {
				string[] keyPara = s[i].Split(',');
				string linkStr = "";
				if (keyPara.Length > 1) {
					linkStr = keyPara[1];
				}
				else {
					linkStr = "/search.aspx?tp=5&wd=" + Server.UrlEncode(keyPara[0]);
				}
				sb.Append("<li><a href='" + (linkStr) + "'>" + keyPara[0] + "</a></li>");
			}
		}
		return sb.ToString();
	}
}
