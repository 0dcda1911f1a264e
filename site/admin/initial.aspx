<%@ Page Language="C#" Inherits="do_initial" %>
<!DOCTYPE html>
<html><head><meta charset="utf-8" /><title>网站安装</title><link rel="stylesheet" href="/admin/css/admin.css" /></head>
<body><h2>网站安装</h2>
<form method="post" action="/admin/initial.aspx?do=change">
<p>本网站（<%=Request.Url.Host %>）的网站代码：<input name="code" size="40" value="<%=WebCode.Encrypt.GetInstance().GetMd5(Request.Url.Host) %>" /></p>
<p>管理员：<input name="user" value="admin" /></p>
<p>密码：<input name="password" type="password" /></p>
<p><input type="submit" value="安装" /></p>
</form></body></html>
