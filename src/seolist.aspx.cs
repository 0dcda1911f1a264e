/*
 * SEO list page. For formdo=list, it deletes the SEO data of the selected items, runs the shared
 * formdo page and ends.
 */
using System;
using System.Web;
using System.Text.RegularExpressions;

public partial class admin_seo_seolist : WebCode.adminBase {
	protected common_pageContent PageContent;
	protected void Page_Load(object sender, EventArgs e) {
		if (Para("formdo")=="list") {
			// itemid keeps only digits and commas, so '4,9x' becomes '4,9'.
			ds.ExecuteSQL("delete from Sys_SEOData where D_SID in ("+Regex.Replace(WebCode.function.GetPara("itemid"), @"[^\d,]", "")+")");
			Server.Execute("/admin/formdo.aspx");
			Response.End();
		}
	}
	protected string GetName() {
		return ds.GetDataString(" select s_name from Sys_SEO where S_ID=" + WebCode.function.GetNumber(Para("sid")), "@S_Name@");
	}
}
