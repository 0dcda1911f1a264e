/*
 * Saves a red-marked keyword from the admin form when formdo is "item". The name is checked
 * against Sys_ErrorKeys first. Only if no match exists is the request handed to the shared form
 * handler and the ErrorKeys singleton initialized again. A duplicate name shows a script alert
 * instead, and the response ends in both cases.
 */
using System;
using System.Linq;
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
using System.Web.Profile;
using SearchEngine;
using Lucene.Net;
using System.Web.Caching;
using Microsoft.CSharp;

public partial class admin_search_errorkeysitem : adminBase, System.Web.SessionState.IRequiresSessionState
{
	protected common_formitem Formitem;
	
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
	
	protected void Page_Load(object sender, EventArgs e)
	{
		if (Para("formdo")=="item")
		{
			#region 保存并更新红色标记关键词
			// Excluding the edited record's own E_ID lets a save keep its current name without
			// matching itself.
			if (!ds.IsExist("select E_Name from Sys_ErrorKeys where E_ID<>" + function.GetNumber(Para("OperateTable_ID")) + " and E_Name='" + (Para("E_Name") ?? "").Replace("'", "''") + "'"))
			{                
				Server.Execute("/admin/formdo.aspx", true);
				ErrorKeys.GetInstance().Initialize();                
			}
			else
			{
				function.Alert("名称为“" + HttpUtility.JavaScriptStringEncode(Para("E_Name")) + "”的关键词已经存在。");
			}
			Response.End();
            #endregion
		}
	}
}
