<%@ Page Language="C#" Inherits="admin_admin_bottom" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css"><body class="bottom">网站管理系统
