<%@ Page Language="C#" Inherits="admin_search_relationkeyslist" %><!--#include virtual="h.inc"-->
<h3>相关搜索 <a href="relationkeys.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_RelationKeys" Action="?formdo=list" Head="<th>搜索词</th><th>相关词</th>" Row='<td><a href="relationkeys.aspx?id=@R_ID@">@R_Key@</a></td><td>@R_Keys@</td>' />
