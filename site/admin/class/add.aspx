<%@ Page Language="C#" Inherits="admin_class_add" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css">
<a href="classitem.aspx?pid=<%=WebCode.function.GetNumber(Para("pid")) %>">增加栏目</a> <a href="contentitem.aspx?cid=<%=WebCode.function.GetNumber(Para("pid")) %>">增加内容</a>
