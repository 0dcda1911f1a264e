<%@ Page Language="C#" Inherits="admin_search_errorkeysitem" %><!--#include virtual="h.inc"-->
<h3>屏蔽关键词</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_ErrorKeys" />
关键词 <input name="E_Name" value="<%=Formitem["E_Name"]%>"><br>说明 <input name="E_Memo" value="<%=Formitem["E_Memo"]%>"> <input type="submit" value="保存"></form>
