/*
 * Code-behind for an admin search-keyword page whose Page_Load is empty, so output comes from its
 * markup and the adminBase base class alone. The Profile and ApplicationInstance properties only
 * cast the context's objects to the site's types.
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
using System.Web.Caching;
using Microsoft.CSharp;

public partial class admin_search_sekeys : adminBase, System.Web.SessionState.IRequiresSessionState
{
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
	}
}
