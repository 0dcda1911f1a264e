/*
 * Admin editor that saves a content item and then regenerates everything that depends on it. A
 * formdo=item post runs these checks in order: the link, then the body text is normalised, then
 * duplicate titles, URLs and optionally duplicate bodies are rejected. It then saves the form and
 * reloads the row to resolve id placeholders. After that it writes one static file per #page#
 * section, computes keyword density, rebuilds other items' relation lists, regenerates the parent
 * class page and copies fields into synced copies. Any other request only loads the class named by
 * cid into tableclass. GetNoId, GetAddId and GetIdList are the comma-list helpers used along the
 * way.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Text.RegularExpressions;
using System.Web;
using WebCode;
 
public partial class admin_class_contentitem : adminBase
{
    /// <summary>
    /// Filled only when the request is not an item save; it stays null during a save.
    /// </summary>
    protected WebCode.Table tableclass;
    /// <summary>
    /// Used for the md5 duplicate check before saving and for OperateRepeat afterwards.
    /// </summary>
    protected WebCode.UserContent uc = UserContent.GetInstance();
    /// <summary>
    /// 处理文本内标签远程静态化
    /// </summary>
    /// <param name="s_in"></param>
    /// <returns></returns>
    private string GetContent(string s_in)
    {
        string TextContent = s_in;

        // The translated rule list has the form "pattern,replacement|pattern,replacement". Pairs
        // are applied in order as case-insensitive multiline regexes, so each pair sees the output
        // of the ones before it.
        foreach (string para in ts.TranslateAll("@@Const.ContentReplace()@@ ").Split("|".ToCharArray()))
        {
            string repara = para.Trim();
            // Only replace[0] and replace[1] are used, so a replacement containing a further comma
            // is cut at it, and every entry must contain at least one comma.
            string[] replace = repara.Split(",".ToCharArray());
            TextContent = Regex.Replace(TextContent, replace[0], replace[1], RegexOptions.IgnoreCase | RegexOptions.Multiline);
        }
        return TextContent;
    }
    protected void Page_Load(object sender, EventArgs e)
    {
        // Only a formdo=item post saves; every other request falls to the else branch at the end.
        if (Para("formdo") == "item")
        {
            //验证连接地址
            if (Para("chklink") != "replace")
            {
                // HaveLink is called with id "0" unless chklink is exactly "replace", in which
                // case the link is not checked.
                HaveLink("0", Para("C_Link"), Para("C_Url"), Para("C_Title"));
            }
            #region 保存内容
            // An empty OperateTable_ID means a new record and a numeric one means an edit; this
            // decides the insert or update branch after SaveData.
            string s_id = Para("OperateTable_ID");
            // Repeat mode. "0" runs the md5 body check before saving, and "1" calls OperateRepeat
            // after saving. "2" is forced below when C_Repeat is "1"; it sets c_repeat to 1 and
            // writes pages to 404 paths.
            string Repeatswitch = Para("Repeat");
            #region 预处理
            Dictionary<string, string> tab = ds.FormToData();
            // The body is rewritten before its md5 is taken, so the duplicate check compares the
            // replaced text, not the raw form text.
            tab["c_content"] = GetContent(tab["c_content"]);//替换文本
            string repmd5 = uc.GetRepeatMd5(s_id, tab["c_content"]);   //生成md5比较码
            // 检查是否需要入库
            if (Encrypt.GetInstance().DeleteContent())
            {
                // When DeleteContent returns true the request ends here, before any validation or
                // saving.
                Response.End();
            }

            //检查数字编号是否有重复
            int sync = function.GetNumber(s_id);
            string syncdo = "";
            // For an edit such as id 12, the title query ignores row 12 itself and every row with
            // C_Sync=12, so its synced copies do not count as duplicates. When sync is not
            // positive, no C_Sync clause is added.
            if (sync > 0)
            {
                syncdo = " and   C_Sync<>" + sync + " "; //编辑时候不考虑
            }
            if (ds.IsExist(" select c_id from User_Content where C_Title='" + function.GetSafeString(Para("C_Title")) + "' " + syncdo + " and  c_id<>" + sync))
            {
                function.Alert("名称“" + Para("C_Title")+"”有重复！");
                Response.End();
            }
            #endregion
            //检查路径是否重复
            if (ds.IsExist(" select c_id from User_Content where C_URLMd5='" + function.GetUrlMd5(Para("C_Url")) + "' and c_id<>" + function.GetNumber(s_id)))
            {
                // URLs are compared by function.GetUrlMd5 of the submitted C_Url. Only the record
                // being edited is excluded, so, unlike the title check, synced copies do count
                // here.
                function.Alert("路径“" + Para("C_Url") + "”有重复！");
                Response.End();
            }
            #region 检查重复
            //重码操作
            if (Para("C_Repeat") != "1")
            {
                //检查重码(如果资料不是全局唯一则检查重码)
                if (Repeatswitch == "0" && uc.IsRepeatMd5(s_id, repmd5))
                {
                    // A matching body md5 is reported by calling CheckRepeat in the top window,
                    // and nothing is saved.
                    function.RunScript("top.CheckRepeat()");
                    Response.End();
                }
            }
            else
            {
                // An item marked globally unique skips the md5 check and switches to mode 2.
                Repeatswitch = "2";//唯一
            }
            #endregion
            // These columns are set here whatever the form posted. c_repeat starts at 0, and only
            // mode 2 sets it to 1 after the save.
            tab["c_repmd5"] = repmd5;
            tab["c_repeat"] = "0";
            tab["c_product"] = Para("C_Product");//需要结合
            tab["c_correlate"] = Para("C_Correlate");//关联
            tab["c_index"] = "0";
            //当图标被变更后删除缓存
            if (Para("CImage") != Para("C_Image") && !string.IsNullOrEmpty(Para("CImage")))
            {
                // CImage is compared with the submitted C_Image. The regex turns small_123.jpg
                // into 123, keeping any leading path, to name the zoom folder to remove.
                string cimage = Para("CImage");
                cimage = Regex.Replace(cimage, @"small_(\d*)\.jpg", "$1", RegexOptions.IgnoreCase);
                string dirname = Server.MapPath("/upload/zoom/" + cimage + "/");
                // The folder is removed only if function.InFolder places it under /upload/zoom/
                // and it exists. Files are deleted first because Directory.Delete without the
                // recursive flag needs an empty folder.
                if (function.InFolder(dirname, "/upload/zoom/") && System.IO.Directory.Exists(dirname))
                {
                    function.DeleteFiles(dirname, "*.*");
                    System.IO.Directory.Delete(dirname);
                }
            }
            // Everything below runs only when SaveData succeeds; otherwise Page_Load ends without
            // a response script and the page renders.
            if (ds.SaveData(tab))
            {
                #region 处理更新数据库
                // For a new record the id is read back with table.MaxId() right after the insert;
                // an edit reloads the row by s_id.
                if (string.IsNullOrEmpty(s_id))
                {
                    table = new Table("User_Content");
                    s_id = table.MaxId();
                    AddMustDo(4);
                    sal.AddLog("1", "增加内容“" + Para("C_Title") + "”。");
                }
                else
                {
                    //更新
                    table = new Table("User_Content", s_id);
                    AddMustDo(1);
                    sal.AddLog("3", "修改内容“" + Para("C_Title") + "”。");
                }

                // C_Url and C_Number may contain @c_id@, which can only be filled in now that the
                // id is known. For example, /news/@c_id@/ with id 57 becomes /news/57/.
                string requrl = table["C_Url"].Replace("@c_id@", s_id);
                if (table["C_Number"].IndexOf("@c_id@") > -1)
                {
                    table["C_Number"] = table["C_Number"].Replace("@c_id@", s_id);
                }
                // A one-character body is replaced with the plain text of the item's template, but
                // only when that text is longer than 100 characters.
                if (table["c_content"].Length == 1)
                {
                    string outcontent = function.NoHTML(function.GetTemplateHTML(function.GetNumber(table["C_Template"])));
                    if (outcontent.Length > 100)
                    {
                        table["c_content"] = outcontent;
                    }
                }

                // With chkwater=1, image sources under /upload/image/ are pointed at /picture/
                // instead.
                if (Para("chkwater") == "1")
                {
                    table["c_content"] = table["c_content"].Replace("src=\"/upload/image/", "src=\"/picture/");
                }
                // Modes only take effect here, after the save; mode "0" does nothing further.
                if (Repeatswitch == "1")
                {
                    uc.OperateRepeat(s_id, repmd5);
                }
                else if (Repeatswitch == "2")
                {
                    table["c_repeat"] = "1";
                }

                // The body is split on #page#, so two markers give three pages, numbered from 1.
                string[] pagelst = Regex.Split(table["C_Content"], "#page#");
                //生成文件//彻底删除地址
                table["C_Url"] = requrl.ToLower();
                // C_URLMd5 is recomputed from the final lowercased URL with @c_id@ resolved, and
                // the static file names below derive from it.
                table["C_URLMd5"] = function.GetUrlMd5(table["C_Url"]);
                CacheFile cache = new CacheFile();
                // The file cached under the previous URL, posted as CUrl, is removed before the
                // new pages are written.
                cache.DeleteFileByUrl("User_Content", Para("CUrl"));
                #region 执行内容页
                //指定链接
                AddLink(table["C_Link"], table["C_Url"], table["C_Title"]);
                // Records the path of page 1, which is the only page scanned for keyword density.
                string firstpath = "";
                for (int m = 0; m < pagelst.Length; m++)
                {

                    string md5fileName = table["C_URLMd5"];
                    string writepath = "";
                    if (m > 0)
                    {
                        // Page 1 uses the bare md5 as its file name; later pages append their
                        // number, e.g. the third part is md5_3.
                        md5fileName = md5fileName + "_" + (m + 1);
                    }
                    // Mode 2 items are written to the 404 path and all others to the normal cache
                    // path.
                    if (Repeatswitch == "2")
                    {
                        writepath = cache.Get404Path("user_content", md5fileName);
                    }
                    else
                    {
                        writepath = cache.GetPath("user_content", md5fileName);
                    }
                    if (m == 0)
                    {
                        firstpath = writepath;
                    }
                    // Each page is fetched from content.aspx on the current host and port with its
                    // page number and a timer value, and stored at writepath.
                    cache.GetPageLocal(writepath, "http://" + Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + "/content.aspx?id=" + s_id + "&page=" + (m + 1) + "&timer=" + Now());
                }
                //关键词密度
                table["C_Density"] = cache.GetKeyDensity(firstpath, table["C_Tags"].Replace("\"", ""));
                #endregion
                #region 更新存档
                //如果关联生成，对应被关联产品进行交叉定向
                table.Update();
                // table.Update runs first, so the relation passes and sync copies below see the
                // saved values.
                OleDbDataReader odd;

                // First pass: the id is removed from every item that lists it in C_Correlate or
                // C_Product. Wrapping the column in commas makes '%,12,%' match 12 at either end
                // of a list but not 112.
                odd = ds.GetDataReader("select c_id from user_content where ','+C_Correlate+',' like '%,"+ table["c_id"] + ",%' or  ','+C_Product+',' like '%,"+ table["c_id"] + ",%'");
                while (odd.Read())
                {
                    Table tcorr = new Table("user_content", odd.GetInt32(0).ToString());
                    tcorr["C_Correlate"] = GetNoId(tcorr["C_Correlate"], table["C_ID"]);
                    tcorr["C_Product"] = GetNoId(tcorr["C_Product"], table["C_ID"]);
                    tcorr.Update();
                }
                odd.Close();

                // Second pass: each id in CRelation gets this id prepended, to C_Correlate when
                // this item's C_Type is "0" and to C_Product otherwise. The leading 0 keeps the IN
                // list from being empty.
                odd = ds.GetDataReader(" select c_id from user_content where c_id in (" + GetIdList("0," + Para("CRelation")) + ") ");
                while (odd.Read())
                {
                    Table tcorr = new Table("user_content", odd.GetInt32(0).ToString());
                    if (table["C_Type"] == "0")
                    {
                        tcorr["C_Correlate"] = GetAddId(tcorr["C_Correlate"], table["C_ID"]);
                    }
                    else
                    {
                        tcorr["C_Product"] = GetAddId(tcorr["C_Product"], table["C_ID"]);
                    }
                    tcorr.Update();
                }
                odd.Close();

                //更新栏目;
                string classid = table["C_CID"];
                // The parent class page is regenerated only when C_CID is a positive number.
                Table tclass;
                if (function.GetNumber(classid) > 0)
                {
                    tclass = new Table("User_Class", classid);

                    //彻底删除连接
                    cache.DeleteFileByUrl("user_class", tclass["C_URL"]);
                    string writepath = "";
                    // A class with C_Repeat "1" is written to its 404 path, as mode 2 items are.
                    if (tclass["C_Repeat"] == "1")
                    {
                        writepath = cache.Get404Path("user_class", tclass["C_URLMd5"]);
                    }
                    else
                    {
                        writepath = cache.GetPath("user_class", tclass["C_URLMd5"]);
                    }
                    cache.GetPageLocal(writepath, "http://" + Request.Url.Host + ":" + HttpContext.Current.Request.Url.Port + "/class.aspx?id=" + classid + "&timer=" + Now());
                    //重新计算密度
                    tclass["C_Density"] = cache.GetKeyDensity(writepath, tclass["C_Tags"]);
                    tclass.Update();
                }
                //同时更新副本
                OleDbDataReader odr = ds.GetDataReader(" select c_id from User_Content  where C_Sync=" + table["C_ID"]);
                // Synced copies are the rows whose C_Sync equals this id.
                while (odr.Read())
                {
                    Table tsync = new Table("User_Content", odr.GetInt32(0).ToString());
                    List<string> fieldlst = tsync.GetFields();
                    for (int i = 0; i < fieldlst.Count; i++)
                    {
                        string tf = fieldlst[i].ToLower();
                        switch (tf)
                        {
                            // continue moves to the next field, so a copy keeps its own id, class,
                            // URL, URL md5, sync link and repeat flag.
                            case "c_id":
                                continue;
                            case "c_cid":
                                continue;
                            case "c_url":
                                continue;
                            case "c_urlmd5":
                                continue;
                            case "c_sync":
                                continue;
                            case "c_repeat":
                                continue;
                            case "c_title":
                                tsync["C_Title"] = table["C_Title"] + "　";
                                break;
                            default:
                                // Every other field is copied under its lowercased name.
                                tsync[tf] = table[tf];
                                break;
                        }
                    }
                    tsync["C_Density"] = table["C_Density"];
                    tsync["C_Title"] = table["C_Title"];
                    tsync["C_OutTitle"] = table["C_OutTitle"];
                    tsync["C_Input"] = table["C_Input"];
                    tsync["C_Image"] = table["C_Image"];
                    tsync["C_Memo"] = table["C_Memo"];
                    tsync["C_Price"] = table["C_Price"];
                    tsync["C_Correlate"] = table["C_Correlate"];
                    tsync["C_Product"] = table["C_Product"];
                    tsync["C_Tags"] = table["C_Tags"];
                    tsync["c_content"] = table["c_content"];
                    tsync["C_Summary"] = table["C_Summary"];
                    tsync["C_RepMd5"] = table["C_RepMd5"];
                    tsync.Update();
                }
                odr.Close();
                #endregion
                // Both the return script and Response.End run only after a successful save.
                ScriptReturnPage();
                Response.End();
                #endregion
            }
        }
        else
        {
            // A request that is not an item save loads the class named by cid for display.
            tableclass = new Table("User_Class", Para("cid"));
        }
        #endregion
    }
    /// <summary>
    /// 删除是ID
    /// </summary>
    /// <param name="s_lst"></param>
    /// <param name="s_id"></param>
    /// <returns></returns>
    public string GetNoId(string s_lst, string s_id)
    {
        // Pads the list with commas so only whole ids match, replaces the id, then strips the
        // outer commas. For example, ("5,12,7","12") gives ",5,7," and then "5,7", while
        // ("112","12") stays "112".
        string NoLst = "," + s_lst + ",";
        NoLst = NoLst.Replace("," + s_id + ",", ",");
        // Removes at most one leading and one trailing comma.
        return Regex.Replace(NoLst, @"^,|,$", "");
    }
    public string GetAddId(string s_lst, string s_id)
    {
        // An empty list becomes just the id; otherwise the id is prepended, e.g. ("3,4","9") gives
        // "9,3,4".
        if (string.IsNullOrEmpty(s_lst))
        {
            return s_id;
        }
        else
        {
            return s_id + "," + s_lst;
        }
    }

    /// <summary>
    /// Returns "id,title|" for each item whose C_Correlate or C_Product contains the numeric form
    /// of s_id, using the same comma-padded match as the save; an empty id returns "".
    /// </summary>
    public string GetRelationContent(string s_id)
    {
        if (!string.IsNullOrEmpty(s_id))
        {
            string id = function.GetNumber(s_id).ToString();
            return ds.GetDataString("select c_id,c_title as _title_40 from user_content where ','+C_Correlate+',' like '%,"+id+",%' or  ','+C_Product+',' like '%,"+id+",%'", "@c_id@,@_title_40@|");
        }
        else
        {
            return "";
        }
    }

    /// <summary>
    /// Keeps non-blank entries, passes each through function.GetNumber and rejoins them. For
    /// example, "3, 5,,8" gives "3,5,8", and null or "" gives "".
    /// </summary>
    private static string GetIdList(string s_lst)
    {
        List<string> ids = new List<string>();
        foreach (string id in (s_lst ?? "").Split(",".ToCharArray()))
        {
            if (id.Trim().Length > 0)
            {
                ids.Add(function.GetNumber(id.Trim()).ToString());
            }
        }
        return string.Join(",", ids.ToArray());
    }

}
