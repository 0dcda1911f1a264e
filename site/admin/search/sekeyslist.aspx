<%@ Page Language="C#" Inherits="admin_search_sekeyslist" %><!--#include virtual="h.inc"-->
<script runat="server">string M(System.Data.DataRow r,string s){return s.Replace("@m@",r["V_Memo"].ToString());}</script>
<h3>来访记录 <a href="sekeys.aspx">关键词</a></h3><!--#include virtual="rang.inc"--><% PageContent.Where=GetWhere();PageContent.RowContent+=M; %>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_VisitedReport" Head="<th>时间</th><th>关键词</th><th>来源</th><th>页面</th><th>停留</th><th>备注</th>" Row='<td><a href="sekeysitem.aspx?id=@V_ID@">@V_Date@</a></td><td>@V_Key@</td><td><a href="@V_Referrer@" target="_blank">@V_Engine@</a></td><td>@V_Url@</td><td>@V_StayTime@</td><td>@m@</td>' />
