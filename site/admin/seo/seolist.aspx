<%@ Page Language="C#" Inherits="admin_seo_seolist" %><!--#include virtual="/admin/search/h.inc"-->
<h3>排名监测 <a href="seoitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_SEO" Action="?formdo=list" Fields="*,(select D_Rank from Sys_SEOData where D_SID=S_ID order by D_Time desc limit 1) as R" Head="<th>名称</th><th>网址</th><th>关键词</th><th>最新排名</th>" Row='<td><a href="seoitem.aspx?id=@S_ID@">@S_Name@</a></td><td>@S_Url@</td><td>@S_Keys@</td><td>@R@</td>' />
