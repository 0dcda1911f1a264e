/*
 * Runs batch operations on the red-marked keyword list. When formdo is "list", the shared
 * /admin/formdo.aspx handler executes the request with the form data preserved. The ErrorKeys
 * singleton is then initialized again and the response ends.
 */
using System;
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

public partial class admin_search_errorkeyslist : adminBase, System.Web.SessionState.IRequiresSessionState
{
	protected common_pageContent PageContent;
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
		if (Para("formdo")=="list")
		{
			#region 红色标记关键词批量处理
			Server.Execute("/admin/formdo.aspx",true);
			// Placed after Execute so initialization runs once the batch handler has finished.
			ErrorKeys.GetInstance().Initialize(); 
			Response.End();
			#endregion
		}
	}
}
