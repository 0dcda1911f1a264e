<%@ Page Language="C#" Inherits="admin_class_file" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>模板文件</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><form method="post" target="hidform" action="?formdo=item"><input type="hidden" name="dir" value="<%=Server.HtmlEncode(Para("dir")) %>" />
/template/<%=Server.HtmlEncode(Para("dir")) %>/<input name="fn" value="<%=Server.HtmlEncode(Para("fn")) %>" /> <label><input type="checkbox" name="backup" value="1" checked />备份</label><br />
<textarea name="C_Content" rows="30" cols="120"><%=GetForbiddenText() %></textarea><br /><button name="type" value="1">保存</button> <button name="type" value="0">保存并返回</button></form><iframe name="hidform" hidden></iframe></body></html>
