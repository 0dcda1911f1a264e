/*
 * Saves quick-result keywords from an admin form. F_Key is split into lines, and SaveKey handles
 * each non-empty line: it rejects a key already stored under another F_ID, and otherwise saves the
 * form data with that key, its search count and its spelling. Messages from all lines are joined,
 * and SysFastResult is initialized once after the loop. The page then alerts the messages or
 * returns to the previous page.
 */
using System;
using System.Linq;
using System.Text;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using WebCode;
using System.Data.SqlClient;
using System.Web.SessionState;
using System.Web.Configuration;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using System.Web.Profile;
using SearchEngine;
using System.Collections.Generic;
using Lucene.Net;
using System.Web.Caching;
using Microsoft.CSharp;

public partial class admin_search_fasttipitem : adminBase, System.Web.SessionState.IRequiresSessionState
{
	protected common_formitem Formitem;
	
	protected void Page_Load(object sender, EventArgs e)
	{
		if (Para("formdo")=="item")
		{
			// Only CRLF separates keys, so a bare LF leaves lines joined; a trailing CRLF gives an
			// empty last element, skipped below.
			string[] arrkey = Regex.Split(Para("F_Key"), "\r\n");
			StringBuilder keymsg = new StringBuilder();
			for (int i = 0; i < arrkey.Length; i++)
			{
				if (!string.IsNullOrEmpty(arrkey[i])) 
				{
					keymsg.Append(SaveKey(arrkey[i]));
				}
			}

			SysFastResult.GetInstance().Initialize();
			if (keymsg.Length > 0)
			{
				function.Alert(keymsg.ToString());
			}
			else
			{
				ScriptReturnPage();				
			}
			Response.End();
		}
	}
    
	protected string SaveKey(string s_key)
	{
		string infomsg = "";
		if (!ds.IsExist("select F_Key from Sys_FastResult where F_ID<>" + function.GetNumber(Para("OperateTable_ID")) + " and F_Key='" + (s_key ?? "").Replace("'", "''") + "'"))
		{			
			SearchManager manager = new SearchManager();
			int count = manager.GetSearchCount(s_key, "5");
			// Every key reuses the same posted form fields, overriding only f_key, f_count and
			// f_spell.
			Dictionary<string, string> data = ds.FormToData();
			data["f_key"] = s_key;
			data["f_count"] = count.ToString();
			data["f_spell"] = SysFastResult.GetInstance().GetSpell(s_key);
			if (!ds.SaveData(data)) infomsg += "保存失败！";
		}
		else
		{
			infomsg += "名称为“" + HttpUtility.JavaScriptStringEncode(s_key) + "”的关键词已经存在。";
		}
		return infomsg;	
	}

	protected new DefaultProfile Profile
	{
		get
		{
			return (DefaultProfile)this.Context.Profile;
		}
	}
	protected new ASP.global_asax ApplicationInstance
	{
		get
		{
			return (ASP.global_asax)this.Context.ApplicationInstance;
		}
	}

}
