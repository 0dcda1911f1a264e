<%@ Page Language="C#" Inherits="admin_function_templist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>模板片段</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>模板片段 <a href="tempitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_Temp" Action="?formdo=list" Head="<th>名称</th><th>说明</th>" Row='<td><a href="tempitem.aspx?id=@T_ID@">@T_Name@</a></td><td>@T_Memo@</td>'/>

