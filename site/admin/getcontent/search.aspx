<%@ Page Language="C#" Inherits="admin_getcontent_search" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<%=ShowResult() %>
