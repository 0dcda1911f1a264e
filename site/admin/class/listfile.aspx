<%@ Page Language="C#" Inherits="admin_class_listfile" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>模板文件</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>/template/<%=Server.HtmlEncode(Para("dir")) %>/ <a href="file.aspx?dir=<%=Server.UrlEncode(Para("dir")) %>">新建</a></h3>
<form method="post" action="?formdo=list&dir=<%=Server.UrlEncode(Para("dir")) %>"><table class="list"><%=ListFile() %></table><input type="submit" value="删除" onclick="return confirm('确定删除选中的文件？')" /></form></body></html>
