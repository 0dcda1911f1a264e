<%@ Page Language="C#" Inherits="admin_manage_buildcodelist" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>模板代码</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>模板代码</h3><table class="list"><tr><th>代码</th><th>说明</th></tr>
<%=ds.GetDataString("select C_Name,C_Memo from Sys_Const", "<tr><td>@@Const.@C_Name@()@@</td><td>@C_Memo@</td></tr>") + ds.GetDataString("select C_Name,C_Memo from Sys_CSharp", "<tr><td>@@Csharp.@C_Name@()@@</td><td>@C_Memo@</td></tr>") %></table></body></html>
