/*
 * Admin client-contact item page, whose GetName looks up a client's name.
 */
using System;
using System.Web;


public partial class admin_seo_clientcontactitem : WebCode.adminBase {
	protected common_formitem Formitem;

	protected void Page_Load(object sender, EventArgs e) {

	}
	protected string GetName() {
		// The cid number is appended after the literal 0, so cid 12 queries C_ID=012.
		return ds.GetDataString("select C_Name from sys_Client where C_ID=0" + WebCode.function.GetNumber(Para("cid")), "@C_Name@");
	}
}
