/*
 * Spider list page. GetWhere turns rang into a D_Time condition built from date strings, and an
 * unlisted rang returns an empty string.
 */
using System;
using System.Web;

public partial class admin_seo_spiderlist : WebCode.adminBase {
	protected common_pageContent PageContent;
	protected void Page_Load(object sender, EventArgs e) {

	}
	protected string GetWhere() {
		int i_rang = WebCode.function.GetNumber(Para("rang"));
		switch(i_rang) {
			case 0:
				// Today, from midnight up to now.
				return " D_Time<'"+Now()+"' and D_Time>'"+System.DateTime.Now.ToString("yyyy-MM-dd")+"'";
			case 1:
				// Yesterday, with both the date bounds exclusive.
				return " D_Time<'"+System.DateTime.Now.ToString("yyyy-MM-dd")+"' and D_Time>'"+System.DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd")+"'";
			case 2:
				return " D_Time>'"+System.DateTime.Now.AddDays(-7).ToString("yyyy-MM-dd")+"'";
			case 3:
				// This month, from its first day.
				return " D_Time>'"+System.DateTime.Now.ToString("yyyy-MM-01")+"'";
			case 4:
				// Last month, between its first day and the first day of this month.
				return " D_Time<'"+System.DateTime.Now.ToString("yyyy-MM-01")+"' and D_Time>'"+System.DateTime.Now.AddMonths(-1).ToString("yyyy-MM-01")+"' ";
			case 5:
				DateTime d_date = Convert.ToDateTime(WebCode.function.GetDate(Para("date")));
				// The single day given by date, up to the next day.
				return " D_Time<'"+d_date.AddDays(1).ToString("yyyy-MM-dd")+"' and D_Time>'"+d_date.ToString("yyyy-MM-dd")+"' ";
			case 6:
				DateTime d_from = Convert.ToDateTime(WebCode.function.GetDate(Para("from")));
				DateTime d_to = Convert.ToDateTime(WebCode.function.GetDate(Para("to")));
				// From 'from' through the whole 'to' day, since one day is added to 'to'.
				return " D_Time<'"+d_to.AddDays(1).ToString("yyyy-MM-dd")+"' and D_Time>'"+d_from.ToString("yyyy-MM-dd")+"' ";
			case 10:
				// No date limit.
				return " 1=1 ";
		}
		return "";
	}
}
