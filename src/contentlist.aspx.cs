/*
 * Runs bulk actions posted from the content list. formdo picks update, batch, list, move or copy,
 * each applied to the comma-separated itemid values, after which the page reloads. Any non-empty
 * formdo ends the response, even one that matches no case. GetInheritClass gives the page the
 * class's type and template as a query string.
 */
using System;
using System.Collections.Generic;
using WebCode;
public partial class admin_class_contentlist : WebCode.adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        #region 检查过程

        if (! string.IsNullOrEmpty(Para("formdo")))
        {
            switch (Para("formdo"))
            {
                case "update" :
                    //更新时间
                    ds.ExecuteSQL(" update user_content set C_Update='" + Now() + "' where c_id in (" + GetIdList(function.GetPara("itemid"))+") ");
                    ScriptLocationReload();
                    break;
		        case "batch":
                    //批处理
                    ds.UpdateData("user_content", Para("para"), GetIdList(function.GetPara("itemid")));
                    ScriptLocationReload();
                    break;
                case "list":
                    //列表删除
                    UserContent uc = UserContent.GetInstance();
                    string[] StrArray;
                    // Unlike the search page, empty entries do not stop or skip the loop; each
                    // entry goes through GetNumber to DeleteContent.
                    StrArray = function.GetPara("itemid").Split(",".ToCharArray());
                    for (int i = 0; i < StrArray.Length; i++)
                    {
                        uc.DeleteContent(function.GetNumber(StrArray[i]));
                    }
                    ScriptLocationReload();
                    break;
                case "move":
                    //转移内容
                    ds.ExecuteSQL("update User_Content set C_CID=" + function.GetNumber(Para("para")) + " where c_id in (" + GetIdList(Para("itemid")) + ")");
                    ScriptLocationReload();
                    break;
                case "copy":
                    //复制内容
                    CacheFile cache = new CacheFile();
                    string cpath = ds.GetDataString("select C_URL from user_class where C_ID=" + function.GetNumber(Para("para")), "@C_URL@");
                    if (!cpath.EndsWith("/"))
                    {
                        // A trailing slash is ensured so a file name can be appended to the class
                        // URL.
                        cpath = cpath + "/";
                    }
                    System.Data.OleDb.OleDbDataReader odr = ds.GetDataReader("select * from User_Content where c_id in (" + GetIdList(Para("itemid"))+")");
                    while (odr.Read())
                    {
                        //写入数据库
                        Table stable = new Table("User_Content");
                        // Every column of the source row is copied by name before the overrides
                        // below.
                        for (int i = 0; i < odr.FieldCount; i++)
                        {
                            stable[odr.GetName(i)] = odr.GetValue(i).ToString();
                        }
                        // The clone's title gets a full-width space appended, and C_Repeat is set
                        // to 1.
                        stable["C_Title"] = stable["C_Title"] + "　";
                        stable["C_CID"] = Para("para");
                        stable["C_Repeat"] = "1";
                        // With sync=1 the clone points back to its source through C_Sync, so later
                        // saves of the source in the item editor also update it; otherwise the
                        // link is 0.
                        if (Para("sync") == "1")
                        {
                            stable["C_Sync"] = odr["c_id"].ToString();
                        }
                        else
                        {
                            stable["C_Sync"] = "0";
                        }
                        string curl = "";
                        // The clone reuses the source URL's last segment. For /news/abc/ the last
                        // split entry is empty, so abc is taken, giving the class URL plus abc/.
                        string[] stext = odr["c_url"].ToString().Split("/".ToCharArray());
                        string filename = stext[stext.Length - 1];
                        if (string.IsNullOrEmpty(filename))
                        {
                            filename = stext[stext.Length - 2];
                        }
                        curl = cpath + filename + "/";
                        // The row is inserted before the URL check so that, if the URL is taken,
                        // MaxId can supply a fallback such as the class URL plus 87/.
                        stable.Add();
                        if (ds.IsExist(" select c_id from User_Content where C_URLMd5='" + function.GetUrlMd5(curl) + "'"))
                        {
                            curl = cpath + stable.MaxId() + "/";
                        }
                        stable["C_Url"] = curl;
                        stable["C_URLMd5"] = function.GetUrlMd5(stable["C_Url"]);
                        stable.Update();
                        // Only the first page is fetched, and it is always written to the 404
                        // path.
                        cache.GetPageLocal(cache.Get404Path("user_content", stable["C_URLMd5"]), "http://" + Request.Url.Host + ":" + Request.Url.Port + "/content.aspx?id=" + stable["C_ID"] + "&timer=" + Now());
                    }
                    odr.Close();
                    ScriptLocationReload();
                    break;
            }
            Response.End();
        }
        #endregion
    }
    protected string GetInheritClass()
    {
        // The class id goes through GetNumber and is returned as "type=...&template=...".
        return ds.GetDataString("select c_type,C_CTemplate from User_Class where C_ID=" + function.GetNumber(Para("cid")), "type=@c_type@&template=@C_CTemplate@");
    }
    /// <summary>
    /// Keeps non-blank entries, passes each through function.GetNumber and rejoins them with
    /// commas; null gives "".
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
