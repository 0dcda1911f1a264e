/*
 * Form-item control class that adds only an empty Page_Load to WebCode.FormItem.
 */
using System;
using System.Web;

public partial class common_formitem : WebCode.FormItem {
	protected void Page_Load(object sender, EventArgs e) {
	}
}
