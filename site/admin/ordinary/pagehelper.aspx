<%@ Page Language="C#" Inherits="admin_ordinary_pagehelper" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>页面助手</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>页面助手</h3><% if (Para("do") == "add") { AddResult r = AddData(); %><p>导入 <%=r.Count %> 条：<%=r.IdList %></p><% } %>
<form method="post" action="?do=add"><select name="functionname"><option value="content">内容</option><option value="class">栏目</option></select> 栏目ID <input name="cid" size="5" /><br />
模板（@C_Title@ 等字段占位）<br /><textarea name="txttemp" rows="4" cols="80"></textarea><br />源文本<br /><textarea name="txtsource" rows="12" cols="80"></textarea><br /><input type="submit" value="导入" /></form></body></html>
