<%@ Page Language="C#" Inherits="admin_ordinary_buildhtml" %>
<% if (Para("do") == "build") { Response.Write(BuildHTML()); Response.End(); } %><!DOCTYPE html><html><head><meta charset="utf-8" /><title>生成静态</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>生成静态</h3><form><input type="hidden" name="do" value="run" />
<p>内容 <label><input type="radio" name="radcontent" value="0" checked />不生成</label> <label><input type="radio" name="radcontent" value="1" />全部</label> <label><input type="radio" name="radcontent" value="2" />ID</label> <input name="contentstart" size="5" />-<input name="contentend" size="5" /></p>
<p>栏目 <label><input type="radio" name="radclass" value="0" checked />不生成</label> <label><input type="radio" name="radclass" value="1" />全部</label> <label><input type="radio" name="radclass" value="2" />ID</label> <input name="classstart" size="5" />-<input name="classend" size="5" /></p>
<p>每次 <input name="range" value="50" size="5" /> 条 <label><input type="checkbox" name="chkhomepage" value="1" />首页和404</label> <label><input type="checkbox" name="chkjs" value="1" />脚本和样式</label> <label><input type="checkbox" name="chkindex" value="1" />重建索引</label> <input type="submit" value="生成" /></p></form>
<% if (Para("do") == "run" && WebCode.function.GetNumber(Para("range")) > 0) { %><div id="out"></div><script>var s_con=[];
<%=BuildUrl() %>
(function Next(){var s=s_con.shift();if(s){var x=new XMLHttpRequest();x.onload=function(){$T('out').innerHTML+=x.responseText;Next();};x.open('GET','?do=build&'+s);x.send();}})();</script><% } %></body></html>
