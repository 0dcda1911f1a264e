<%@ Page Language="C#" Inherits="admin_ordinary_askitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>留言</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>留言</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_Ask" />
标题 <input name="A_Title" value="<%=Formitem["A_Title"] %>" size="50" /><br />留言人 <input name="A_Name" value="<%=Formitem["A_Name"] %>" /> 时间 <input name="A_Time" value="<%=Formitem["A_Time"] == "" ? Now() : Formitem["A_Time"] %>" /><br />
<textarea name="A_Content" rows="5" cols="70"><%=Formitem["A_Content"] %></textarea><br />回复<br /><textarea name="A_Answer" rows="5" cols="70"><%=Formitem["A_Answer"] %></textarea><br />
<select name="A_Status"><option value="0">未回复</option><option value="1"<%=Formitem["A_Status"] == "1" ? " selected" : "" %>>已回复</option></select> <input type="submit" value="保存" /></form></body></html>
