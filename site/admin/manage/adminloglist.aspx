<%@ Page Language="C#" Inherits="admin_manage_adminloglist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>操作日志</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>操作日志 <a href="adminlogsearch.aspx">搜索</a></h3><% PageContent.Where = GetSearchWhere(); %>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_AdminLog" Fields="*,(select A_Name from Sys_Admin where A_ID=L_AID) as AName" Head="<th>管理员</th><th>类型</th><th>内容</th><th>时间</th>" Row="<td>@AName@</td><td>@L_Code@</td><td>@L_Content@</td><td>@L_Time@</td>"/>

