<%@ Page Language="C#" Inherits="_Default" %><%=ShowTemplate(0) %>
