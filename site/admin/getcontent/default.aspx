<%@ Page Language="C#" Inherits="admin_getcontent_default" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<form action="search.aspx" target="res"><input type="hidden" name="nid" value="<%=Server.HtmlEncode(Para("nid")) %>"><select name="tp"><option value="5">全部</option><option value="0">文章</option><option value="1">产品</option></select> <input name="wd"> <input type="submit" value="搜索"> <input type="button" value="确定" onclick="Pick()"></form>
<iframe src="class.aspx?nid=<%=Server.UrlEncode(Para("nid")) %>" width="30%" height="400"></iframe><iframe name="res" width="68%" height="400"></iframe>
<script>function Pick() { var e = opener.document.forms[0]["<%=HttpUtility.JavaScriptStringEncode(Para("f")) %>"]; for (var k in top.o_selected) e.value += (e.value ? ',' : '') + k; close(); }</script>
