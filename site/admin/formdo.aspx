<%@ Page Language="C#" Inherits="admin_setform" %>
