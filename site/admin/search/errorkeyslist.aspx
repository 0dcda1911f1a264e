<%@ Page Language="C#" Inherits="admin_search_errorkeyslist" %><!--#include virtual="h.inc"-->
<h3>屏蔽关键词 <a href="errorkeysitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_ErrorKeys" Action="?formdo=list" Head="<th>关键词</th><th>说明</th>" Row='<td><a href="errorkeysitem.aspx?id=@E_ID@">@E_Name@</a></td><td>@E_Memo@</td>' />
