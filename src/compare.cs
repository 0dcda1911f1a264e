/*
 * Product comparison table. Page_Load loads the class given by cid and reads its C_Compare text
 * into the list of fields, their inner-link flags and their group names. ReadData then keeps the
 * chosen content ids in the session and loads those items, building one HTML cell per field and
 * item into dic_data. GetRowData and GetColumnData turn those cells into table rows. ReadData must
 * run after Page_Load and before the row methods, since they read the lists it fills.
 */
using System;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;
using System.Data.OleDb;
using System.Text;
using System.Text.RegularExpressions;
using WebCode;

public partial class compare : WebCode.contentPT
{
    /// <summary>
    /// 对比数据
    /// </summary>
    private Dictionary<string, Dictionary<string, string>> dic_data = new Dictionary<string, Dictionary<string, string>>();
    /// <summary>
    /// 已保存的值
    /// </summary>
    public Dictionary<string, string> dic_save = new Dictionary<string, string>();

    /// <summary>
    /// 列的序列号
    /// </summary>
    private List<string> lst_order = new List<string>();
    /// <summary>
    /// 所有比较字段
    /// </summary>
    private List<string> lst_compare = new List<string>();
    /// <summary>
    /// 项目类别
    /// </summary>
    private Dictionary<string, string> dic_cmptype = new Dictionary<string, string>();
    /// <summary>
    /// 是否替换内链
    /// </summary>
    private Dictionary<string, string> dic_link = new Dictionary<string, string>();
    protected new System.Web.Profile.DefaultProfile Profile
    {
        get { return (System.Web.Profile.DefaultProfile)this.Context.Profile; }
    }

    protected new ASP.global_asax ApplicationInstance
    {
        get { return ((ASP.global_asax)(this.Context.ApplicationInstance)); }
    }
    /// <summary>
    /// 页面载入
    /// </summary>
    protected void Page_Load(object sender, EventArgs e)
    {
        //比较
        if (!string.IsNullOrEmpty(Para("cid")))
        {
            // This class row's C_Compare text defines the compared fields and their order.
            table = new Table("User_Class", Para("cid"));

            string s_cmp = table["C_Compare"];
            // Each <nameN>…</nameN> adds a field in order of appearance, and N ties it to <checkN>
            // (the link flag) and <typeN> (the group) in the same text. For example,
            // <name1>Weight</name1><check1>1</check1><type1>Body</type1> makes Weight a field
            // under Body with inner links replaced.
            foreach (Match m in Regex.Matches(s_cmp, @"<name(?<id>\d+)>(?<name>.*?)</name\d+>", RegexOptions.IgnoreCase))
            {
                string s_name = m.Groups["name"].ToString();
                lst_compare.Add(s_name);
                // A repeated name is listed again in lst_compare but keeps the flag and group of
                // its first occurrence.
                if (!dic_link.ContainsKey(s_name))
                {
                    Match m1 = Regex.Match(s_cmp, @"<check" + m.Groups["id"].ToString() + ">(?<link>.*?)</check");
                    dic_link.Add(s_name, m1.Groups["link"].ToString());
                }
                if (!dic_cmptype.ContainsKey(s_name))
                {
                    Match m2 = Regex.Match(s_cmp, @"<type" + m.Groups["id"].ToString() + ">(?<type>.*?)</type");
                    dic_cmptype.Add(s_name, m2.Groups["type"].ToString());
                }
            }
        }
        else
        {
            // Without cid there is no field list, so the response ends.
            Response.End();
        }
    }
    /// <summary>
    /// 新增查找字段
    /// </summary>
    /// <param name="s_in"></param>
    /// <returns></returns>
    protected string GetDiffer(string s_in)
    {
        // Returns the text of the first <differ>…</differ> in s_in, across newlines and ignoring
        // case; with no such tag the failed match yields an empty string.
        string s_value = Now();
        Match m = Regex.Match(s_in, @"<differ>(?<type>(.|\n)*?)</differ>", RegexOptions.IgnoreCase);
        if (m != null)
        {
            s_value = m.Groups["type"].ToString();
        }
        return s_value;
    }
    /// <summary>
    /// Number of items currently kept for comparison; meaningful only after ReadData has run.
    /// </summary>
    protected int ItemCount
    {
        get { return dic_save.Count; }
    }

    /// <summary>
    /// 读取数据
    /// </summary>
    /// <returns></returns>
    protected bool ReadData()
    {
        StringBuilder sb = new StringBuilder();
        string s_cmpid = Para("compare");
        string[] arr_id = s_cmpid.Split(',');
        // Chosen ids persist across requests in Session["Compare"]; dic_save maps each id to
        // itself.
        if (Session["Compare"] == null)
        {
            dic_save = new Dictionary<string, string>();
        }
        else
        {
            dic_save = (Dictionary<string, string>)Session["Compare"];
            if (dic_save.Count > 0)
            {
                // Only the first saved id is used, to find which class the saved set came from.
                string s_cid = "";
                foreach (KeyValuePair<string, string> kvp in dic_save)
                {
                    s_cid = kvp.Value;
                    break;
                }
                //取上一个级目录
                string d1 = GetDiffer(table["C_Compare"]);
                // The saved set is dropped when this class's <differ> value differs from that of
                // the saved item's class, so only items of the same kind are compared. Equal
                // values, including two empty ones, keep the set.
                string d2 = GetDiffer(ds.GetDataString(" select b.C_Compare from  User_Content a,User_class b where a.c_cid=b.c_id and a.C_ID=" + s_cid, "@C_Compare@"));
                //判断是否是同一类
                if (d1 != d2)
                {
                    dic_save = new Dictionary<string, string>();
                }
            }
        }
        String s_do = Para("do");
        switch (s_do)
        {
            case "removeall":
                dic_save.Clear();
                break;
            // Removes one id only if it is present, so a stale or repeated remove link does
            // nothing.
            case "remove":
                string s_id = Para("id");
                if (!string.IsNullOrEmpty(s_id) && dic_save.ContainsKey(s_id))
                {
                    dic_save.Remove(s_id);
                }
                break;
            default:
                break;
        }

        // Each Insert(0) puts the id in front, so lst_order ends up in reverse of visiting order.
        // New ids from compare are then put before the saved ones and show as the leftmost
        // columns.
        foreach (KeyValuePair<string, string> kvp in dic_save)
        {
            lst_order.Insert(0, kvp.Value);
        }

        for (int i = 0; i < arr_id.Length; i++)
        {
            //不为空 ,且没加入到dic表
            if (!dic_save.ContainsKey(arr_id[i]) && !string.IsNullOrEmpty(arr_id[i]) && Regex.IsMatch(arr_id[i], @"^\d+$"))
            {
                dic_save.Add(arr_id[i], arr_id[i]);
                lst_order.Insert(0, arr_id[i]);
            }
        }

        // Written back even when empty, so removeall and remove last beyond this request.
        Session["Compare"] = dic_save;
        // With nothing to compare, false is returned before any query or cell data is built.
        if (dic_save.Count == 0)
        {
            return false;
        }
        // A leading 0 keeps the IN list valid; for example, saved ids 12 and 7 give IN (0,12,7).
        sb.Append("0");
        foreach (KeyValuePair<string, string> kvp in dic_save)
        {
            sb.Append("," + kvp.Value);
        }
        string s_sql = " select C_Compare,C_Title,C_Url,C_ID,C_Image,C_Price from User_Content where  C_ID in (" + sb.ToString() + ") ";

        #region 初始化
        // The four fixed rows get their dictionaries here; compare fields get theirs on first use
        // inside the row loop.
        dic_data.Add("c_title", new Dictionary<string, string>());
        dic_data.Add("c_id", new Dictionary<string, string>());
        dic_data.Add("c_image", new Dictionary<string, string>());
        dic_data.Add("c_price", new Dictionary<string, string>());
        #endregion

        OleDbDataReader odr = ds.GetDataReader(s_sql);
        while (odr.Read())
        {
            // Column 3 is C_ID, the key used for every cell of this item.
            int i_keyid = odr.GetInt32(3);
            string s_key = i_keyid.ToString();
            string s_cValue = odr.GetValue(0).ToString(); 
            // The c_id row holds a remove link back to this page that keeps comb and cid, so
            // removing one item keeps the same view.
            dic_data["c_id"].Add(s_key, "<th class='tleft'><a href='compare.aspx?comb=" + Server.UrlEncode(Para("comb")) + "&cid=" + Server.UrlEncode(Para("cid")) + "&do=remove&id=" + odr.GetInt32(3) + "'>" + lang["移除"] + "</a></th>");

            dic_data["c_title"].Add(s_key, "<td>&nbsp;<a target='_blank' class='wtitle' href='" + odr.GetString(2) + "' >" + odr.GetString(1) + "</a></td>");

            dic_data["c_image"].Add(s_key, "<td>&nbsp;<a target='_blank' class='wtitle' href='" + odr.GetString(2) + "' ><img src='/upload/image/" + odr.GetString(4) + "' /></a></td>");

            dic_data["c_price"].Add(s_key, "<td>&nbsp;" + odr.GetString(5) + "" + lang["元"] + "</td>");

            for (int i = 0; i < lst_compare.Count; i++)
            {
                string s_cmpname = lst_compare[i];
                string s_out = "";
                Dictionary<string, string> dic_cdata;
                if (!dic_data.ContainsKey(s_cmpname))
                {
                    dic_cdata = new Dictionary<string, string>();
                    dic_data.Add(s_cmpname, dic_cdata);
                }
                else
                {
                    dic_cdata = dic_data[s_cmpname];
                }
                //特殊字符转换
                string s_cmpname_escaped = Regex.Escape(s_cmpname);
                // The field name is escaped so characters such as ( or + match literally. The
                // value is taken from <Name>…</Name> in the item's own C_Compare, ignoring case.
                Match m = Regex.Match(s_cValue, @"<" + s_cmpname_escaped + @">(?<name>(.|\n)*?)</" + s_cmpname_escaped + @">", RegexOptions.IgnoreCase);
                if (m != null)
                {
                    string s_link = "";
                    string s_outvalue = m.Groups["name"].ToString();
                    if (dic_link.ContainsKey(s_cmpname))
                    {
                        s_link = dic_link[s_cmpname];
                        // Only a flag of exactly "1" from the class's <checkN> sends the value
                        // through SysInnerLink.ReplaceInnerUrl.
                        if (s_link == "1")
                        {
                            s_outvalue = SysInnerLink.GetInstance().ReplaceInnerUrl(s_outvalue, true);
                        }
                    }
                    s_out = "<td>&nbsp;" + s_outvalue + "</td>";
                }
                // When the item has no tag for this field, the empty group value leaves the cell
                // as <td>&nbsp;</td>. GetColumnData skips that exact cell when marking repeats.
                dic_cdata[s_key] = s_out;
            }
        }
        odr.Close();
        return true;
    }
    /// <summary>
    /// 比较框显示
    /// </summary>
    /// <returns></returns>
    protected string GetRowData()
    {
        StringBuilder sb = new StringBuilder();
        string s_cmpType = "";
        // comb=0 turns off marking of identical cells; any other value, or none, leaves it on.
        bool b_comb = true;
        //并表
        if (Para("comb") == "0")
        {
            b_comb = false;
        }
        for (int i = 0; i < lst_compare.Count; i++)
        {
            string s_html = "";
            // A group header row is written whenever the group differs from the previous field's
            // group, so a group that is not contiguous gets a second header. colspan is the item
            // count plus the label column.
            if (dic_cmptype.ContainsKey(lst_compare[i]) && s_cmpType != dic_cmptype[lst_compare[i]])
            {
                s_cmpType = dic_cmptype[lst_compare[i]];
                s_html = "<tr class='cmptr'><td class='cmptype' colspan='" + (dic_save.Count + 1) + "' ><b><img src='/admin/images/minusBox.gif' align='absbottom' onclick='ShowCompareClass(this)' />" + s_cmpType + "</b></td> </tr>";
                sb.Append(s_html);
            }
            // Rows alternate gray0 and gray1 by field index, and the same index picks the layer
            // base in GetColumnData.
            s_html = "<tr class=\"gray" + (i % 2) + "\"><th scope=\"row\">" + lst_compare[i] + "</th>" + GetColumnData(b_comb, i, lst_compare[i]) + "</tr>";
            sb.Append(s_html);

        }
        return sb.ToString();
    }

    /// <summary>
    /// 读取对应的字段数据
    /// </summary>
    /// <param name="s_value"></param>
    /// <returns></returns>
    protected string GetColumnData(string s_value)
    {
        // Form without merging: no cell marking and layer base 0.
        return GetColumnData(false, 0, s_value);
    }

    /// <summary>
    /// 读取对应的字段数据
    /// </summary>
    /// <param name="s_value"></param>
    /// <returns></returns>
    protected string GetColumnData(bool b_comb, int i_line, string s_value)
    {
        StringBuilder sb = new StringBuilder();
        string s_key = "";
        string s_compare = s_value;

        // s_value may list several comma-separated keys, and the first with data in dic_data is
        // used. For example, "c_price,price" uses c_price. When none match, one empty cell is
        // returned.
        string[] arr_value = s_compare.Split(',');
        bool b_exsit = false;
        int j;
        for (j = 0; j < arr_value.Length; j++)
        {
            s_key = arr_value[j];
            if (dic_data.ContainsKey(s_key))
            {
                b_exsit = true;
                break;
            }
        }
        if (!b_exsit)
        {
            return "<td>&nbsp;</td>";
        }
        Dictionary<string, string> dic = dic_data[s_key];
        //判断值是否重复
        Dictionary<string, int> dic2 = new Dictionary<string, int>();
        string s_item = "";
        //背景层次序号
        int i_layer = i_line % 2 * 10;
        for (int i = 0; i < lst_order.Count; i++)
        {
            string s_cmpid = lst_order[i];
            // Columns follow lst_order; ids with no row from the query have no cell and are
            // skipped.
            if (dic.ContainsKey(s_cmpid))
            {
                s_item = dic[s_cmpid];
                sb.Append(s_item);
                if (b_comb)
                {
                    if (dic2.ContainsKey(s_item))
                    {
                        dic2[s_item] = dic2[s_item] + 1;
                    }
                    else
                    {
                        dic2.Add(s_item, 1);
                    }
                }
            }
        }
        string s_value2 = sb.ToString();
        //判断相同值有多个,加上相同参数
        if (b_comb)
        {
            // Every copy of a repeated cell gets the same class through string Replace on the
            // whole row, so equal values share one style; the empty cell is left plain.
            foreach (KeyValuePair<string, int> kvp in dic2)
            {
                if (kvp.Key != "<td>&nbsp;</td>" && kvp.Value > 1)
                {
                    i_layer++;
                    string s_value3 = kvp.Key.Replace("<td>", "<td class=\"same" + i_layer + "\" >");
                    s_value2 = s_value2.Replace(kvp.Key, s_value3);
                }

            }
        }
        return s_value2;
    }

}
