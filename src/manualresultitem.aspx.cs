using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Text.RegularExpressions;
using System.Text;

public partial class admin_search_manualresultitem : WebCode.adminBase
{
    protected common_formitem Formitem;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            Server.Execute("/admin/formdo.aspx", true);
            WebCode.StaticSearch.GetInstance().Clear();
            Response.End();
        }
        else
        {
            string _id = WebCode.function.GetPara("id");
            if (_id != "")
            {
                table = new WebCode.Table("Sys_CustomRusult", _id);
            }
            else
            {
                table = new WebCode.Table("Sys_CustomRusult");
            }
        }
    }

    protected string GetIDList()
    {
        if (table == null)
        {
            return "";
        }
        string _id = table["C_IDList"];
        if (_id == "")
        { 
            return "";
        }
        StringBuilder _sbr = new StringBuilder();
        Dictionary<string, CustomData> _cds = new Dictionary<string, CustomData>();
        Dictionary<string, string> _fv = new Dictionary<string, string>();
        List<CustomTemp> _cs = new List<CustomTemp>();
        foreach (string _s in _id.Split(','))
        {
            Match _match = Regex.Match(_s, @"(?<table>\d+)_(?<id>\d+)#(?<type>\d+)");
            string _t = _match.Groups["table"].Value;
            string _i = _match.Groups["id"].Value;
            CustomTemp _ct = new CustomTemp();
            CustomData _dt = null;
            _ct.s_id = _t + "_" + _i;
            _ct.i_type = WebCode.function.GetNumber(_match.Groups["type"]);
            _cs.Add(_ct);
            if (_cds.ContainsKey(_t))
            {
                _dt = _cds[_t];
            }
            else
            {
                _dt = new CustomData();
                _dt.TableID = _t;
                _cds.Add(_t, _dt);
                _dt.IdList = "0";
            
            }
            _dt.IdList += "," + _i;
        }
        foreach (KeyValuePair<string, CustomData> _c in _cds)
        {
            WebCode.Table _t = new WebCode.Table(WebCode.function.GetNumber(_c.Value.TableID));
            System.Data.OleDb.OleDbDataReader _d = ds.GetDataReader(" select "+_t.IdField.Name+","+_t.NameField.Name+" from "+_t.Name+" where "+_t.IdField.Name+" in ("+_c.Value.IdList+")");
            while (_d.Read())
            {
                string _n = _d.GetValue(1).ToString();
                _n = _n.Replace("|", " ");
                _n = _n.Replace(",", " ");
                _fv.Add(_c.Value.TableID + "_" + _d.GetValue(0).ToString(), _n);
            }
            _d.Close();
        }


        for (int i = 0; i < _cs.Count; i++)
        {
            CustomTemp _ct = _cs[i];
            string _value = "";
            if (_fv.ContainsKey(_ct.s_id))
            {
                _value = _ct.s_id + "#" + _ct.i_type + "," + (_ct.i_type == 0 ? "资讯" : "产品") + " " + _fv[_ct.s_id] + "|";
                _sbr.Append(_value);
            }
        }

        return _sbr.ToString();
    }
}

class CustomData
{ 
    public string TableID;
    public string IdList;
}
class CustomTemp 
{
    public string s_id;
    public int i_type;
}
