<%@ Page Language="C#" Inherits="admin_search_fasttipitem" %><!--#include virtual="h.inc"-->
<h3>快速结果</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_FastResult" />
关键词（每行一个）<br><textarea name="F_Key"><%=Formitem["F_Key"]%></textarea><br>排序 <input name="F_Order" value="<%=Formitem["F_Order"]%>"> 移除 <select name="F_Deleted"><option value="0">否</option><option value="1"<%=Formitem["F_Deleted"]=="1"?" selected":""%>>是</option></select> <input type="submit" value="保存"></form>
