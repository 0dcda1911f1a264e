<%@ Page Language="C#" Inherits="admin_email_emaillist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>邮件地址</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>邮件地址 <a href="emailitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_Email" Fields="E_ID,E_Name,E_Time,iif(E_Status=1,'有效','停用') as S" Head="<th>地址</th><th>状态</th><th>时间</th>" Row='<td><a href="emailitem.aspx?id=@E_ID@">@E_Name@</a></td><td>@S@</td><td>@E_Time@</td>' />
</body></html>
