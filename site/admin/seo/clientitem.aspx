<%@ Page Language="C#" Inherits="admin_seo_clientitem" %><!--#include virtual="/admin/search/h.inc"-->
<h3>客户</h3><form method="post" target="hidform" action="/admin/formdo.aspx?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="sys_Client" />
名称 <input name="C_Name" value="<%=Formitem["C_Name"]%>"><br>说明 <textarea name="C_Memo"><%=Formitem["C_Memo"]%></textarea><br>时间 <input name="C_Time" value="<%=Formitem["C_Time"]==""?Now():Formitem["C_Time"]%>"> <input type="submit" value="保存"></form>
