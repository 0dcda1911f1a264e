<%@ Page Language="C#" Inherits="admin_search_relationkeys" %><!--#include virtual="h.inc"-->
<h3>相关搜索</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_RelationKeys" />
搜索词 <input name="R_Key" value="<%=Formitem["R_Key"]%>"><br>相关词（逗号分隔）<input name="R_Keys" value="<%=Formitem["R_Keys"]%>"> <input type="submit" value="保存"></form>
