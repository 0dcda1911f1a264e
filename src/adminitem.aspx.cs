/*
 * This page saves an admin account and renders that account's permission checkboxes. On an item
 * post it first rejects a name that another account already uses, then calls UpdateAdmin(1).
 * GetPopedomList draws one checkbox group for each permission type. Each box is ticked from the
 * matching position of a string of '0' and '1' flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using WebCode;

public partial class admin_manage_adminitem : WebCode.adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            string s_id = Para("OperateTable_ID");
            // The duplicate check leaves out the row being edited (a_id<>current id), so saving an
            // account under its own name is allowed.
            if (ds.IsExist(" select a_name from sys_admin where a_name='" + function.GetSafeString(Para("A_Name")) + "' and a_id<>" + function.GetNumber(s_id)+""))
            {
                WebCode.function.Alert("名称“" + Para("A_Name") + "”有重复！");
                Response.End();
            }
            WebCode.SysAdmin sa = new SysAdmin();
            sa.UpdateAdmin(1);
            Response.End();
        }
    }
    protected string GetPopedomList(string s_popedom)
    {
        
        string s_where = "";
        if (string.IsNullOrEmpty(s_popedom))
        {
            // With no stored flags, a string of 100 '0' characters is used, so every box starts
            // unchecked; permission codes index into this string and must stay below its length.
            s_popedom = new string('0', 100);
        }
        if (ainfo.Name != "admin")
        {
            // Accounts other than "admin" do not see the permission groups whose p_morder is 20 or
            // 30.
            s_where = " and p_morder not in (20,30) ";
        }
        function.GetSysData("NoExtend");
        System.Text.StringBuilder result = new System.Text.StringBuilder();
        // Each entry in the list is one permission type, in p_morder order; each gets a header
        // checkbox and a row of codes.
        List<string> li_type = ds.GetDataList("select P_type from Sys_Popedom where P_code not in (0) " + s_where + " group by p_type,p_morder  order by p_morder", "@P_type@");
        for (int k = 0; k < li_type.Count; k++)
        {
            // These comma-joined codes let the group checkbox toggle all of its members through
            // CheckGroup.
            string s_pcode = ds.GetDataString("select P_code from Sys_Popedom where P_type ='" + li_type[k] + "' group by P_code,p_order order by p_order", ",@P_code@");
            bool b_newline=false;
            result.Append("<b><input type='checkbox' onclick=\"CheckGroup(this,'" + s_pcode + ",')\" />" + li_type[k] + "</b><br />");
            List<string> li = ds.GetDataList("select P_code,P_name from Sys_Popedom where P_type ='" + li_type[k] + "' group by P_code,p_order,P_name order by p_order", "@P_code@,@P_name@");
            for (int i = 0; i < li.Count; i++)
            {
                string[] arr = li[i].Split(',');
                // The permission code is used as a character position: with flags "0010…" and code
                // 2, Substring(2,1) is "1", so that box is checked.
                string s_ck = s_popedom.Substring(int.Parse(arr[0]), 1) == "1" ? "checked='checked'" : "";
                result.Append("<input type='checkbox' " + s_ck + " name='chkpop' value='" + arr[0] + "' id='chkpop" + arr[0] + "' /><span class='name'>" + arr[1] + "</span> &nbsp;");
                // A line break follows every third box. b_newline records whether the last box
                // already ended a line, so a group of 3 or 6 does not get a second break.
                if ((i + 1) % 3 == 0 )
                {
                    result.Append("<br />");
                    b_newline=true;
                }
                else
                {
                    b_newline=false ;
                }
            }
            if (!b_newline )
            {
                result.Append("<br />");
            }
            result.Append("<hr size='1' />");
        }
        return result.ToString();
    }
}
