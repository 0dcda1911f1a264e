<%@ Control Language="C#" Inherits="common_formitem" %>
