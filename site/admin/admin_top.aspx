<%@ Page Language="C#" Inherits="admin_admin_top" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css">
<body class="top"><b><%=WebName() %></b> 管理员：<%=ainfo.Name %> | <a href="/" target="_blank">网站首页</a> | <a href="ordinary/password.aspx" target="main">修改密码</a> | <a href="default.aspx?do=exit" target="_top">退出</a>
