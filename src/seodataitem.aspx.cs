/*
 * SEO data item page. GetName returns the name of the SEO record that owns data row id.
 */
using System;
using System.Web;


public partial class admin_seo_seodataitem : WebCode.adminBase {
	protected common_formitem Formitem;
	protected void Page_Load(object sender, EventArgs e) {

	}
	protected string GetName() {
		return ds.GetDataString("select s_name from Sys_SEO,Sys_SEOData where S_ID=D_SID and D_ID=" + WebCode.function.GetNumber(Para("id")), "@S_Name@");
	}
}
