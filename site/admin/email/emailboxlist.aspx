<%@ Page Language="C#" Inherits="admin_email_emailboxlist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>收件箱</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>收件箱 <a href="?formdo=receive">接收邮件</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_EmailBox" Fields="B_ID,B_From,B_Subject,B_Date" Head="<th>发件人</th><th>主题</th><th>日期</th>" Row='<td>@B_From@</td><td><a href="emailboxitem.aspx?id=@B_ID@">@B_Subject@</a></td><td>@B_Date@</td>' />
</body></html>
