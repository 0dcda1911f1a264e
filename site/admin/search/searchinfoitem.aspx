<%@ Page Language="C#" Inherits="admin_search_searchinfoitem" %><!--#include virtual="h.inc"-->
<h3>搜索信息</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_SearchInfo" />
关键词 <input name="S_Key" value="<%=Formitem["S_Key"]%>"><br>内容编号 <input name="S_CID" value="<%=Formitem["S_CID"]%>"> <%=GetTitle(Formitem["S_CID"])%><br>信息（HTML，显示在搜索结果前）<br><textarea name="S_Content"><%=Formitem["S_Content"]%></textarea><br><input type="submit" value="保存"></form>
