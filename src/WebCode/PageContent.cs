/*
 * Two admin controls sharing one set of conventions: PageContent renders a paged, checkable list
 * of any table from an @field@ row template inside a form that posts into a hidden iframe, and
 * FormItem supplies a record's values to an edit form plus hidden OperateTable, OperateTable_ID
 * and chklink fields. These names match what DataSet.SaveData, DataSet.DeleteData and
 * adminBase.HaveLink read.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Text.RegularExpressions;
using System.Web;
using System.Web.UI;

namespace WebCode
{
    /// 后台通用列表：表、条件、排序、分页、行模板（@字段@），勾选 itemid 后删除
    public class PageContent : UserControl
    {
        /// <summary>
        /// RowContent lets the page rewrite each filled row template, given the raw DataRow.
        /// </summary>
        public delegate string _RowContent(DataRow o_row, string s_in);
        public event _RowContent RowContent;
        public string Table { get; set; }
        public string Fields { get; set; } = "*";
        public string Where { get; set; }
        public string Order { get; set; }
        public string Head { get; set; }
        public string Row { get; set; }
        public int PageSize { get; set; } = 20;
        public bool Delete { get; set; } = true;
        public string Action { get; set; } = "/admin/formdo.aspx?formdo=list";

        protected override void Render(HtmlTextWriter writer)
        {
            DataSet ds = DataSet.GetInstance();
            Table t = new Table(Table);
            string s_where = string.IsNullOrEmpty(Where) ? "" : " where " + Where;
            int i_count = function.GetNumber(ds.GetDataString("select count(*) as cnt from " + Table + s_where, "@cnt@"));
            // The total feeds the pager; page numbers below 1 become 1.
            int i_page = Math.Max(1, function.GetNumber(function.GetPara("page")));
            System.Data.DataSet set = new System.Data.DataSet();
            OleDbConnection conn = ds.GetConnetion();
            // Fill skips (page-1)*PageSize rows and keeps up to PageSize, so page 3 at 20 per page
            // shows rows 41 to 60; without Order the list runs highest id first.
            new OleDbDataAdapter("select " + Fields + " from " + Table + s_where + " order by " + (string.IsNullOrEmpty(Order) ? t.IdField.Name + " desc" : Order), conn).Fill(set, (i_page - 1) * PageSize, PageSize, "LIST");
            conn.Close();
            StringBuilder sb = new StringBuilder();
            sb.Append("<form method=\"post\" target=\"hidform\" action=\"" + HttpUtility.HtmlAttributeEncode(Action) + "\">");
            sb.Append("<input type=\"hidden\" name=\"OperateTable\" value=\"" + Table + "\" /><table class=\"list\"><tr><th><input type=\"checkbox\" onclick=\"SelectAll(this)\" /></th>" + Head + "</tr>");
            foreach (DataRow o_row in set.Tables["LIST"].Rows)
            {
                string s_row = Row;
                foreach (DataColumn col in o_row.Table.Columns)
                {
                    // Values are HTML-encoded and '$' doubled before replacing @column@
                    // case-insensitively.
                    s_row = Regex.Replace(s_row, "@" + col.ColumnName + "@", HttpUtility.HtmlEncode(o_row[col].ToString()).Replace("$", "$$"), RegexOptions.IgnoreCase);
                }
                if (RowContent != null)
                {
                    s_row = RowContent(o_row, s_row);
                }
                // The checkbox value is the row's id, posted as itemid for DeleteData or
                // DeleteClass.
                string s_id = o_row[t.IdField.Name].ToString();
                sb.Append("<tr><td><input type=\"checkbox\" name=\"itemid\" id=\"box_" + s_id + "\" value=\"" + s_id + "\" onclick=\"SelectRow(this)\" /></td>" + s_row + "</tr>");
            }
            // Any existing page parameter is stripped and &page=@pagenumber@ appended for
            // GetNumberPage; 45 rows at 20 per page make 3 pages.
            sb.Append("</table><div class=\"page\">共 " + i_count + " 条 " + function.GetNumberPage(Request.Path + "?" + Regex.Replace(Request.QueryString.ToString(), "&?page=\\d*", "") + "&page=@pagenumber@", i_page, function.Ceil((double)i_count / PageSize)) + "</div>");
            if (Delete)
            {
                sb.Append("<input type=\"submit\" value=\"删除\" onclick=\"return confirm('确定删除选中的记录？')\" />");
            }
            writer.Write(sb.ToString());
            // Child controls render inside the form, so their inputs post with the list.
            RenderChildren(writer);
            writer.Write("</form><iframe name=\"hidform\" style=\"display:none\"></iframe>");
        }
    }

    /// 后台通用表单：OperateTable、OperateTable_ID 和当前记录的值
    public class FormItem : UserControl
    {
        public string Table { get; set; }
        private Table row;

        public string this[string s_name]
        {
            get
            {
                // The record loads on first use, once per control: the one whose id is the id
                // parameter, or a fresh Table when that parameter is empty.
                if (row == null)
                {
                    row = function.GetPara("id") == "" ? new Table(Table) : new Table(Table, function.GetPara("id"));
                }
                // Values are HTML-encoded for use in markup.
                return HttpUtility.HtmlEncode(row[s_name]);
            }
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // chklink starts empty; HaveLink's confirm script sets it to replace before
            // resubmitting.
            writer.Write("<input type=\"hidden\" name=\"OperateTable\" value=\"" + Table + "\" /><input type=\"hidden\" name=\"OperateTable_ID\" value=\"" + HttpUtility.HtmlAttributeEncode(function.GetPara("id")) + "\" /><input type=\"hidden\" name=\"chklink\" value=\"\" />");
            writer.Write("<iframe name=\"hidform\" style=\"display:none\"></iframe>");
        }
    }
}
