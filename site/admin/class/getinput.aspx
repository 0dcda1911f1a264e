<%@ Page Language="C#" Inherits="admin_class_getinput" %><%=GetContent() %>
