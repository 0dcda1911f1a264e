<%@ Page Language="C#" Inherits="admin_class_class_top" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css">
<a href="default.aspx" target="_parent">顶级</a> &gt; <%=GetClassPath() %> | <a href="classtree.aspx" target="list">栏目树</a> <a href="allclass.aspx" target="list">所有栏目</a> <a href="search.aspx" target="list">内容搜索</a>
