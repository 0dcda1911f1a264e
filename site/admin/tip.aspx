<%@ Page Language="C#" Inherits="admin_tip" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<%=CheckMustDo() %><% if (IsFree()) { %><p class="red">现为免费版，注册后可使用全部功能。</p><% } %>
