<%@ Page Language="C#" Inherits="admin_Default" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>管理登录</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h2>管理登录</h2>
<form method="post" action="/admin/default.aspx?do=login">
<table>
<tr><td>用户名</td><td><input name="user" id="user" /><span id="spnuser" class="red"></span></td></tr>
<tr><td>密码</td><td><input name="password" id="password" type="password" /></td></tr>
<tr id="trcode" style="display:<%=ShowCode() %>"><td>校验码</td><td><input name="code" id="code" size="6" /> <img id="imgcode" src="/operate.aspx?sel=1" alt="校验码" /><span id="spnchk" class="red"></span></td></tr>
<tr><td></td><td><input type="submit" value="登录" /></td></tr>
</table></form>
<% if (Para("do") == "login") { CheckUser(); } %>
</body></html>
