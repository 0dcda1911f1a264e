/*
 * Saves a visitor keyword item in one of two ways. With Client=1, it adds or updates a sys_Client
 * row and records a Sys_ClientContact row linking that client to visit V_ID under the current
 * admin. It also sets that visit's V_Memo to the client name with a consult label. Any other
 * request is stored by the generic ds.SaveData. GetStopType builds a display label for a stop
 * entry.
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

public partial class admin_search_sekeysitem : adminBase, System.Web.SessionState.IRequiresSessionState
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
			#region 自定义保存
			if (Para("Client")=="1")
			{
				// Clearing the value everywhere before saving leaves this client as the only one
				// holding that session value.
				ds.ExecuteSQL(" update sys_client set c_session='' where c_session='"+(Para("C_Session") ?? "").Replace("'","''")+"' ");
				if (Para("C_ID")=="0"){
					table=new WebCode.Table("sys_Client");
					table["C_Type"]="0";
				}else{table=new WebCode.Table("sys_Client",Para("C_ID"));}
				table["C_Name"]=Para("C_Name");
				table["C_Memo"]=Para("C_Memo");
				table["C_Session"]=Para("C_Session");
				table["C_Time"]=function.GetTime(Para("C_Time"));
				table.AddOrUpdate();
				WebCode.Table tableh = null;
				if (Para("C_CID")=="0"){
					tableh=new WebCode.Table("Sys_ClientContact");
					tableh["C_VID"]=Para("V_ID");
				}else{tableh=new WebCode.Table("Sys_ClientContact",Para("C_CID"));}
				tableh["C_CID"]=table["C_ID"];
				tableh["C_Time"]=function.GetTime(Para("C_Time"));
				tableh["C_Memo"]=Para("C_CMemo");
				tableh["C_Admin"]=ainfo.Id.ToString();
				tableh.AddOrUpdate();
				
				// The table variable is reused for the visit report; Update rather than
				// AddOrUpdate is called, so only the existing V_ID row is changed.
				table=new WebCode.Table("Sys_VisitedReport",Para("V_ID"));
				table["V_Memo"]=Para("C_Name")+" <span class='red'>咨询</span>";
				table.Update();
			}else{
				
			
				ds.SaveData();

			}
			ScriptReturnPage();	
			Response.End();
			#endregion
		}
	}
	
	/// <summary>
	/// 获取状态类型及其名称
	/// </summary>
	/// <param name="s_stop">保存在Form表单中的名称</param>
	/// <returns>状态代码和名称</returns>
	public string GetStopType(string s_stop)
	{
		string mc =ts.TranslateAll( "@@Csharp.ShowVisitedStop('"+s_stop+"')@@");
			// Math.Abs means a negative value such as -7 also looks up row 7.
			int stopId = Math.Abs(function.GetNumber(s_stop));
			if(stopId>0){
				string ss = ds.GetDataString(" select S_Pattern,S_Class from Sys_VisitedStop where S_ID="+stopId,"@S_Class@ | @S_Pattern@ ");
				// arr[0] is S_Class and arr[1] is S_Pattern, because of the template order in the
				// query above. An id with no row gives one element and adds nothing.
				string[] arr=ss.Split('|');
				if(arr.Length>1)
					mc=mc+ts.TranslateAll("@@Csharp.GetSelectValue('"+arr[0]+"','##Const.NoClickClass()##')@@")+" "+arr[1];										
			}
		return mc.Replace("'","\"");
	}
	
	
}
