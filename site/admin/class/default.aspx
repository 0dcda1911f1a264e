<%@ Page Language="C#" Inherits="WebCode.adminBase" %>
<!DOCTYPE html><meta charset="utf-8"><title>栏目管理</title><frameset rows="36,*"><frame src="class_top.aspx?<%=Server.HtmlEncode(Request.QueryString.ToString()) %>"><frame name="list" src="classlist.aspx?<%=Server.HtmlEncode(Request.QueryString.ToString()) %>"></frameset>
