<%@ Page Language="C#" Inherits="admin_seo_spiderlist" %><!--#include virtual="/admin/search/h.inc"-->
<h3>蜘蛛访问 <a href="spidersearch.aspx">查询</a></h3><!--#include virtual="/admin/search/rang.inc"--><% PageContent.Where=GetWhere(); %>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_Spider" Head="<th>时间</th><th>蜘蛛</th><th>网址</th><th>IP</th>" Row='<td>@D_Time@</td><td>@D_Bot@</td><td>@D_Url@</td><td>@D_IP@</td>' />
