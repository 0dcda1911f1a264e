/*
 * Client item page: it declares Formitem, and Page_Load does nothing.
 */
using System;
using System.Web;


public partial class admin_seo_clientitem : WebCode.adminBase {
	protected common_formitem Formitem;

	protected void Page_Load(object sender, EventArgs e) {

	}
}
