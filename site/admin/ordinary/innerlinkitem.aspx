<%@ Page Language="C#" Inherits="admin_ordinary_innerlinkitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>内链</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>内链</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_InnerLink" />
关键词 <input name="I_Name" value="<%=Formitem["I_Name"] %>" /><br />地址 <input name="I_URL" value="<%=Formitem["I_URL"] %>" size="50" /><br />说明 <input name="I_Title" value="<%=Formitem["I_Title"] %>" size="50" /><br /><input type="submit" value="保存" /></form></body></html>
