/*
 * Spider search page: Page_Load does nothing.
 */
using System;
using System.Web;

public partial class admin_seo_spidersearch : WebCode.adminBase {
	protected void Page_Load(object sender, EventArgs e) {

	}
}
