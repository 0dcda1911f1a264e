/*
 * Client list page: it declares PageContent, and Page_Load does nothing.
 */
using System;
using System.Web;

public partial class admin_seo_clientlist : WebCode.adminBase {
	protected common_pageContent PageContent;

	protected void Page_Load(object sender, EventArgs e) {

	}
}
