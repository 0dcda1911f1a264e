<%@ Page Language="C#" Inherits="admin_search_thesaurusitem" %><!--#include virtual="h.inc"-->
<h3>同义词</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_Thesaurus" />
词 <input name="T_Name" value="<%=Formitem["T_Name"]%>"><br>同义词（逗号分隔）<input name="T_Words" value="<%=Formitem["T_Words"]%>"> <input type="submit" value="保存"></form>
