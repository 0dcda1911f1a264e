<%@ Page Language="C#" Inherits="admin_search_searchinfolist" %><% if(Para("formdo")=="list"){Server.Execute("/admin/formdo.aspx",true);SysSearchInfo.GetInstance().Initialize();Response.End();} %><!--#include virtual="h.inc"-->
<h3>搜索信息 <a href="searchinfoitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_SearchInfo" Action="?formdo=list" Head="<th>关键词</th><th>内容编号</th>" Row='<td><a href="searchinfoitem.aspx?id=@S_ID@">@S_Key@</a></td><td>@S_CID@</td>' />
