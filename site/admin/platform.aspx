<%@ Page Language="C#" Inherits="admin_platform" %>
<!DOCTYPE html><meta charset="utf-8"><title>网站管理</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<body class="platform"><iframe src="admin_top.aspx" class="top"></iframe><iframe name="left" src="admin_left.aspx" class="left"></iframe><iframe name="main" src="admin_center.aspx" class="main"></iframe><iframe src="admin_bottom.aspx" class="bottom"></iframe>
