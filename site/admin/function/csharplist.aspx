<%@ Page Language="C#" Inherits="admin_function_csharplist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>C#函数</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>C#函数 <a href="csharpitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_CSharp" Action="?formdo=list" Head="<th>名称</th><th>说明</th>" Row='<td><a href="csharpitem.aspx?id=@C_ID@">@C_Name@</a></td><td>@C_Memo@</td>'/>

