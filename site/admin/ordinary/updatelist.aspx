<%@ Page Language="C#" Inherits="admin_ordinary_updatelist" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>批量更新</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>批量更新</h3><form action="upateitem.aspx">内容ID（逗号分隔）<br /><textarea name="idlist" rows="4" cols="60"></textarea><br /><input type="submit" value="下一步" /></form></body></html>
