<%@ Page Language="C#" Inherits="admin_seo_clientlist" %><!--#include virtual="/admin/search/h.inc"-->
<h3>客户 <a href="clientitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="sys_Client" Head="<th>名称</th><th>说明</th><th>时间</th><th></th>" Row='<td><a href="clientitem.aspx?id=@C_ID@">@C_Name@</a></td><td>@C_Memo@</td><td>@C_Time@</td><td><a href="clientcontactlist.aspx?cid=@C_ID@">联系记录</a></td>' />
