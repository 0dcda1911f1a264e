<%@ Page Language="C#" Inherits="admin_class_getcompare" %><%=s_class %>
