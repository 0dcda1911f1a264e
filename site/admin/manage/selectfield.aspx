<%@ Page Language="C#" Inherits="admin_manage_selectfield" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>选择字段</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><%=GetFieldList(Para("in"), Para("notin")) %>
<input type="button" value="确定" onclick="var s='',o=top.o_selected||{};for(var k in o)s+=k+','+o[k]+'|';opener.AddField(s);close()" /></body></html>
