<%@ Page Language="C#" Inherits="admin_function_errorlist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>错误记录</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>错误记录</h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_Error" Head="<th>时间</th><th>来源</th><th>内容</th>" Row="<td>@E_Time@</td><td>@E_Source@</td><td>@E_Content@</td>"/>

