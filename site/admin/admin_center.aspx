<%@ Page Language="C#" Inherits="admin_admin_center" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css">
<h3>欢迎，<%=ainfo.Name %></h3><p>请从左侧菜单选择要管理的项目。</p><iframe src="tip.aspx" class="tip"></iframe>
