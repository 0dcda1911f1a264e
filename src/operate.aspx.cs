/*
 * Handles many small request-driven operations from one page, chosen by the numeric sel parameter.
 * These include writing a check code, writing GetHTMLJS output for a file, counting clicks,
 * writing a fast-result DOM, saving favourites, recording stay time, relaying a page from this
 * same host, building an RSS feed for a class and its child classes, ShowZoomPicture calls, robots
 * text, and a per-dns counter row. An exception from any branch is caught and logged rather than
 * rethrown. The helper methods compute the previous and next neighbours of a content item, either
 * from the class listing in the database or from a Lucene search, and GetPreviousNext chooses
 * between the two by looking at ref.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Web;
using System.Text.RegularExpressions;
using System.Reflection;
using WebCode;
using System.Web.UI.WebControls;
using System.Collections.Generic;
using System.Text;
using SearchEngine;

public partial class common_operate : contentPT {
	protected string s_ret="";
	protected int i_sel;
	protected PlaceHolder PlaceHolder;
	
	protected void Page_Load(object sender, EventArgs e) {
		i_sel = WebCode.function.GetNumber(Para("sel"));
		try {
			// Cases 3, 10 to 14, 16, 17, 19 and the default do no work here.
			switch (i_sel) {
				//验证码
				case 1:
					WebCode.function.BuildCheckCode();
					break;
				//文件输出
				case 2:
					string s_file = Para("fn");
					Response.Write(WebCode.function.GetHTMLJS(s_file));
					break;
				case 3:
					break;
				//用户访问
				case 4:
					// cid passes through GetNumber, so an int rather than raw request text is
					// joined into the update.
					ds.ExecuteSQL(" update user_content set C_Click=C_Click+1 where C_ID=" + WebCode.function.GetNumber(Para("cid")));
					break;
				//快速排序
				case 5:
					Response.Write(SysFastResult.GetInstance().GetDOM(Para("key")));
					break;
				case 10:
					break;
				case 11:
					break;
				case 12:
					break;
				case 13:
					break;
				case 14:
					break;
				//保存收藏
				case 15:
					// F_MD5 is derived from href, and the other fields copy request values. Add
					// inserts a new row on every call, so repeat saves of the same href are not
					// merged here.
					string f_md5 = WebCode.function.GetUrlMd5(Para("href"));
					WebCode.Table fav = new WebCode.Table("sys_Favourite");
					fav["F_MD5"] = f_md5;
					fav["F_Type"] = Para("type");
					fav["F_Name"] = Para("name");
					fav["F_Href"] = Para("href");
					fav["F_Time"] = Now();
					fav["F_Class"] = Para("class");
					fav.Add();
					break;
				case 16:
					break;
				case 17:
					break;
				//停留时间
				case 18:
					// Only a positive vid updates a row, and the stay value is stored as sent.
					if (WebCode.function.GetNumber(Para("vid")) > 0) { 
						WebCode.Table vt = new WebCode.Table("Sys_VisitedReport", Para("vid"));
						vt["V_StayTime"] = Para("stay");
						vt.Update();
					}
					break;
				case 19:
					break;
				//获取接口
				case 20:
					// Fetches the path given in 'to' from the host and port of this request.
					string s_uri = WebCode.function.GetPage("http://" + Request.Url.Host + ":" + Request.Url.Port + Para("to"));
					// Turns each CRLF pair into a literal backslash-r backslash-n, so the text
					// written through DocumentWrite holds no real line breaks.
					s_uri = s_uri.Replace("\r\n", "\\r\\n");
					Response.Write(WebCode.function.DocumentWrite(s_uri));
					break;
				case 21:
					// Keeps only digits and commas so the list can sit inside the IN clause, for
					// example '3, 7;9' becomes '3,79'.
					string childList = Regex.Replace(GetChildIdList(Para("id")), @"[^\d,]", "");
					WebCode.Table ctype = new WebCode.Table("User_Class", Para("id"));
					StringBuilder rss = new StringBuilder();

					rss.Append("<?xml version=\"1.0\" encoding=\"utf-8\" ?> ");
					rss.Append("<rss version=\"2.0\">");
					rss.Append("<channel>");
					rss.Append("<title>" + Server.HtmlEncode(ctype["C_Name"]) + "</title>    ");
					// Titles and links are HTML-encoded, while descriptions go inside CDATA
					// without encoding.
					rss.Append("<description><![CDATA[ " + ctype["C_Description"] + " ]]></description>");
					rss.Append("<language>zh-cn</language>");
					rss.Append("<managingEditor>editor@mail.example</managingEditor><webMaster>editor@mail.example</webMaster>");
					rss.Append("<ttl>180</ttl>");
					rss.Append("<generator>" + Server.HtmlEncode(WebName()) + "</generator>");
					rss.Append("<link>http://" + Request.Url.Host + Server.HtmlEncode(ctype["C_Url"]) + "</link>");
					// Selects every content row in the listed classes, with no status filter and
					// no ordering, so items follow the reader's order.
					OleDbDataReader odr = ds.GetDataReader(" select * from User_Content where C_CID in (" + childList + ") ");
					while (odr.Read()) {
						rss.Append("<item>");
						rss.Append("<title>" + Server.HtmlEncode(odr["C_Title"].ToString()) + "</title>");
						rss.Append("<description><![CDATA[ " + odr["C_Summary"]+ " ]]></description>");
						rss.Append("<link>http://" + Request.Url.Host + Server.HtmlEncode(odr["C_Url"].ToString()) + "</link>");
						rss.Append("<guid>" + odr["C_URLMd5"] + "</guid>");
						rss.Append("</item>");
					}
					odr.Close();
					rss.Append("</channel>");
					rss.Append("</rss>");
					Response.ContentType = "text/xml";
					Response.Write(rss.ToString());
					break;
				case 22:
					string s_name = Para("name");
					// loc needs at least five comma-separated values. Index 4 is passed first,
					// then indexes 0 to 3, so '10,20,30,40,200' calls ShowZoomPicture(name, 200,
					// 10, 20, 30, 40). Fewer values throw an exception, which the outer catch
					// logs.
					string[] s_arr_loc = Para("loc").Split(',');
					ShowZoomPicture(s_name, WebCode.function.GetNumber(s_arr_loc[4]), WebCode.function.GetNumber(s_arr_loc[0]), WebCode.function.GetNumber(s_arr_loc[1]), WebCode.function.GetNumber(s_arr_loc[2]), WebCode.function.GetNumber(s_arr_loc[3]));
					break;
				case 23:
					string s_name2 = Para("name");
					string s_size = Para("size");
					// Same call with size as the second argument and all four position values set
					// to zero.
					ShowZoomPicture(s_name2, WebCode.function.GetNumber(s_size), 0, 0, 0, 0);
					break;
				//Robots文件
				case 24:
					// Robots text comes from the translated constant, with each @domain@ replaced
					// by the request host. It is sent as plain text in GB2312.
					string robotsContent = ts.TranslateAll("@@Const.RobotsContent()@@");
					robotsContent = robotsContent.Replace("@domain@", Request.Url.Host);
					Response.ContentType = "text/plain";
					Response.ContentEncoding = Encoding.GetEncoding("GB2312");
					Response.Write(robotsContent);
					break;
				case 1109:
					// Finds an existing row whose title equals dns, doubling single quotes so the
					// value stays a string literal.
					string s_id = WebCode.DataSet.GetInstance().GetDataString(" select c_id from Sys_Change where C_Title='"+Para("dns").Replace("'", "''")+"' ", "@c_id@");
					WebCode.Table ch = new WebCode.Table("Sys_Change");
					// A found id reloads that row for update, while a new row gets its creation
					// time and title set.
					if (!string.IsNullOrEmpty(s_id)) {
						ch = new WebCode.Table("Sys_Change", s_id);
					}
					else {
						ch["C_Time"] = Now();
						ch["C_Title"] = Para("dns");
					}
					// The caller's address and the finish time are overwritten on every call.
					ch["C_Content"] = Request.UserHostAddress;
					ch["C_FinishedTime"] = Now();
					// C_Finished acts as a counter: each call adds one to its current value as
					// read through GetNumber.
					ch["C_Finished"] = (WebCode.function.GetNumber(ch["C_Finished"]) + 1).ToString();
					if (string.IsNullOrEmpty(s_id)) {
						ch.Add();
					}
					else {
						ch.Update();
					}
					break;
				default:
					break;
			}
		}
		catch (Exception ep) {
			// Logs under the declaring type's name with the method and the message, and the
			// exception is not rethrown.
			TempLog.GetLogger(MethodInfo.GetCurrentMethod().DeclaringType.Name).WriteLog(MethodInfo.GetCurrentMethod() + "->  | error=" + ep.Message);
		}
	}

	//上传图片
	protected string UploadImage() {
		UploadFile upd = new UploadFile();
		List<string> filelist = upd.StartUploadFile();
		// Returns only the first uploaded entry, or an empty string when StartUploadFile returns
		// none.
		if (filelist.Count > 0) {
			return filelist[0];
		}
		else {
			return "";
		}
	}
	/// <summary>
	/// Always returns false.
	/// </summary>
	public bool ThumbnailCallback() {
		return false;
	}

	protected string ShowMenu() {
		return WebCode.Menu.GetInstance().ShowMenu();
	}

	/// <summary>
	/// Finds an item's neighbours in its class listing, replaying the sort order and page taken
	/// from ref. Returns 'previousId,position,total,nextId'.
	/// </summary>
	public string ClassPreviousNext() {
		string s_id = Para("id");
		WebCode.Table ct = new WebCode.Table("user_content", s_id);
		string s_cid = ct["c_cid"];
		int i_size = WebCode.function.GetNumber(Para("size"));
		string s_ref = "";
		if (Para("ref") == "") {
			s_ref = Para("default");
		}
		else {
			s_ref = Para("ref");
			// A ref without 'ord' falls back to the listing URL saved in the session, or to
			// default when none is saved. Whichever ref is chosen is saved for the next call.
			if (s_ref.IndexOf("ord") < 0) {
				if (Session["PreviousNext"] == null) {
					s_ref = Para("default");
				}
				else {
					s_ref = Session["PreviousNext"].ToString();
				}
			}
		}
		Session["PreviousNext"] = s_ref;
		string s_ord = Regex.Match(s_ref, @"&ord=(?<ord>[^&]*)&?").Groups["ord"].ToString();
		// Keeps only word characters, spaces and commas, so 'C_Hits desc--' becomes 'C_Hits desc'
		// before it enters ORDER BY.
		s_ord = Regex.Replace(s_ord, @"[^\w ,]", "");
		if (s_ord == "") {
			s_ord = "C_Update desc";
		}
		int i_page = WebCode.function.GetNumber(Regex.Match(s_ref, @"&page=(?<page>[^&]*)").Groups["page"].ToString());
		if (i_page == 0) {
			i_page = 1;
		}
		OleDbConnection myConnection = ds.GetConnetion();
		OleDbDataAdapter myDa = new OleDbDataAdapter("select c_id from user_content where c_status in (1,2) and c_cid=" + s_cid + " order by " + s_ord, myConnection);
		DataTable mydt = new DataTable();
		System.Data.DataSet tempDs = new System.Data.DataSet();

		// Starts one row before the page, except on page 1, and reads size+1 rows so the previous
		// page's last item can be the predecessor. For page 3 at size 10, j is 20, then 19, and
		// rows 19 to 29 are read.
		int j = (i_page - 1) * i_size;
		if (j > 0) { j--; }
		myDa.Fill(tempDs, j, i_size + 1, "LIST");
		mydt = tempDs.Tables["LIST"];

		string pid=""; string nid=""; string did="";
		// pid keeps the last id before the item and nid takes the first id after it. j counts
		// every row up to and including the item, so it ends as the item's one-based position. For
		// example, if the item is the third row read from offset 19, j ends at 22.
		for (int i = 0; i < mydt.Rows.Count; i++) {
			DataRow dr = mydt.Rows[i];
			string id = dr["c_id"].ToString();
			if (id == s_id) {
				did = s_id;
			}else{
				if (!string.IsNullOrEmpty(did)) {
					nid = id;
					break;
				}
			}
			if (did=="") {
				pid = id;
			}
			j++;
		}
		myConnection.Close();
		// The total counts every row of the class with status 1 or 2, independent of paging.
		string s_count = ds.GetDataString("select count(*) as cnt from user_content where C_Status in (1,2) and C_CID=" + ct["C_CID"], "@cnt@");
		return pid + "," + j + "," + s_count + "," + nid;
	}

	/// <summary>
	/// Same neighbour search as ClassPreviousNext, but over a Lucene result rebuilt from the wd,
	/// ext, ord and pn values in ref.
	/// </summary>
	public string SearchPreviousNext() {
		string s_id = Para("id");
		string s_ref = Server.UrlDecode(Para("ref"));

		SearchResult sr = new SearchResult();

		string s_ord = WebCode.function.GetUrlPara(s_ref, "ord");
		int i_page = WebCode.function.GetNumber(WebCode.function.GetUrlPara(s_ref,"pn"));
		if (i_page == 0) {
			i_page = 1;
		}
		int i_size = WebCode.function.GetNumber(Para("size"));
		int j = (i_page - 1) * i_size;
		if (j > 0) { j--; }

		string s_ext = WebCode.function.GetUrlPara(s_ref, "ext").Replace(",", " ");
		SearchManager sm = new SearchManager();
		sm.SetNewPath("index");
		sm.AddPhrase(WebCode.function.GetUrlPara(s_ref,"wd") + " " + s_ext);
		if (s_ord == "") {
			s_ord = "c_commend desc";
		}
		// The first word of the lowercased ord names the sort field, and a second word containing
		// 'desc' reverses the sort. 'C_Commend DESC' therefore sorts c_commend in descending
		// order.
		string[] o_temp = s_ord.ToLower().Split(' ');
		StringBuilder sb = new StringBuilder();
		sm.ResultSort = new Lucene.Net.Search.Sort(new Lucene.Net.Search.SortField(o_temp[0], Lucene.Net.Search.SortFieldType.STRING, (o_temp.Length > 1 && o_temp[1].IndexOf("desc") > -1)));
		sm.StartSearch();

		string pid = ""; string nid = ""; string did = "";
		for (int i = 0; i < i_size + 1; i++) {
			// Strips a leading digits-and-underscore prefix, so '5_123' compares as '123'.
			string id = Regex.Replace(sm.DocumentId(j), @"^\d*_", "");
			if (id == s_id) {
				did = s_id;
			}
			else {
				if (!string.IsNullOrEmpty(did)) {
					nid = id;
					break;
				}
			}
			if (did == "") {
				pid = id;
			}
			j++;
			// Stops at the end of the results, so j never passes ResultCount.
			if (j >= sm.ResultCount) {
				break;
			}
		}
		return pid + "," + j + "," + sm.ResultCount + "," + nid;
	}

	/// <summary>
	/// Takes the search path only when 'search' appears after the first character of ref. A ref
	/// that starts with 'search' gets IndexOf 0 and goes to ClassPreviousNext.
	/// </summary>
	public string GetPreviousNext() {
		if (Para("ref").IndexOf("search") > 0) {
			return SearchPreviousNext();
		}
		else {
			return ClassPreviousNext();
		}
	}
}
