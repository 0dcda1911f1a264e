<%@ Page Language="C#" Inherits="admin_email_emailboxitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>邮件</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><uc:FormItem ID="Formitem" runat="server" Table="Sys_EmailBox" Visible="false" />
<h3><%=Formitem["B_Subject"] %> <a href="emailboxlist.aspx">返回</a></h3>
<p>发件人：<%=Formitem["B_From"] %><br />收件人：<%=Formitem["B_To"] %><br />日期：<%=Formitem["B_Date"] %></p>
<iframe width="100%" height="400" sandbox="" srcdoc="<%=Formitem["B_Body"] %>"></iframe>
<p><%=GetEmailFile(Formitem["B_File"]) %></p>
</body></html>
