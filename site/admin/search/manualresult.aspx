<%@ Page Language="C#" Inherits="admin_search_manualresult" %><!--#include virtual="h.inc"-->
<h3>人工结果 <a href="manualresultitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_CustomRusult" Action="?formdo=list" Head="<th>关键词</th><th>结果</th><th>说明</th>" Row='<td><a href="manualresultitem.aspx?id=@C_ID@">@C_Key@</a></td><td>@C_IDList@</td><td>@C_Memo@</td>' />
