<%@ Page Language="C#" Inherits="WebCode.adminBase" %>
<!DOCTYPE html><meta charset="utf-8"><title>栏目管理</title><frameset rows="36,*"><frame src="class_top.aspx?<%=Request.QueryString %>"><frame name="list" src="classlist.aspx?<%=Request.QueryString %>"></frameset>
