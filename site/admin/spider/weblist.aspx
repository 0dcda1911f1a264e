<%@ Page Language="C#" Inherits="admin_spider_weblist" %><!--#include virtual="/admin/search/h.inc"-->
<h3>采集网站 <a href="webitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_Collection" Head="<th>名称</th><th>类型</th><th>时间</th>" Row='<td><a href="webitem.aspx?id=@C_ID@">@C_Name@</a></td><td>@C_Type@</td><td>@C_Time@</td>' />
