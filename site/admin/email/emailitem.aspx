<%@ Page Language="C#" Inherits="WebCode.adminBase" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>邮件地址</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>邮件地址</h3>
<form method="post" target="hidform" action="/admin/formdo.aspx?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_Email" />
地址 <input name="E_Name" type="email" required value="<%=Formitem["E_Name"] %>" />
<select name="E_Status"><option value="1">有效</option><option value="0"<%=Formitem["E_Status"] == "0" ? " selected" : "" %>>停用</option></select>
<input type="hidden" name="E_Time" value="<%=Formitem["E_Time"] == "" ? Now() : Formitem["E_Time"] %>" />
<input type="submit" value="保存" /></form>
</body></html>
