<%@ Page Language="C#" Inherits="admin_email_sendemailitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>发送邮件</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>发送邮件</h3>
<form method="post" target="hidform" action="?formdo=item" enctype="multipart/form-data"><uc:FormItem ID="Formitem" runat="server" Table="Sys_SendEmail" />
标题 <input name="S_Title" value="<%=Formitem["S_Title"] %>" /><input type="hidden" name="S_EML" value="<%=Formitem["S_EML"] %>" /><br />
EML 文件 <input type="file" name="file" accept=".eml" /><br />
<input type="submit" value="发送" /></form>
</body></html>
