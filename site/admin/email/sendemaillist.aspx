<%@ Page Language="C#" Inherits="admin_email_sendemaillist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>发送邮件</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>发送邮件 <a href="sendemailitem.aspx">发送</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_SendEmail" Head="<th>标题</th><th>邮件</th><th>日期</th>" Row='<td><a href="sendemailitem.aspx?id=@S_ID@">@S_Title@</a></td><td><a href="/upload/file/@S_EML@">@S_EML@</a></td><td>@S_Date@</td>' />
</body></html>
