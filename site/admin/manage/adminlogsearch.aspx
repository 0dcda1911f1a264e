<%@ Page Language="C#" Inherits="admin_manage_adminlogsearch" %>
<!DOCTYPE html><meta charset="utf-8"><title>日志搜索</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>日志搜索</h3><form method="get" action="adminloglist.aspx">
<p>内容 <input name="content"/></p><p>类型 <select name="type"><option value="-1">全部</option><option value="0">登录</option><option value="1">增加</option><option value="2">删除</option><option value="3">修改</option></select></p>
<p>日期 <input name="from"/> 至 <input name="to"/> (yyyy-mm-dd)</p><p>管理员 <select name="admin"><option value="0">全部</option><%=ds.GetDataString("select A_ID,A_Name from Sys_Admin", "<option value=\"@A_ID@\">@A_Name@</option>") %></select></p>
<input type="submit" value="搜索"/></form>
