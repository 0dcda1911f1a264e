<%@ Control Language="C#" Inherits="common_pageContent" %>
