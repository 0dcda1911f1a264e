<%@ Page Language="C#" Inherits="admin_search_thesauruslist" %><!--#include virtual="h.inc"-->
<h3>同义词 <a href="thesaurusitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_Thesaurus" Action="?formdo=list" Head="<th>词</th><th>同义词</th>" Row='<td><a href="thesaurusitem.aspx?id=@T_ID@">@T_Name@</a></td><td>@T_Words@</td>' />
