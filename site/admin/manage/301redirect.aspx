<%@ Page Language="C#" Inherits="admin_manage_301redirect" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>301转向</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>301转向 <a href="redirectitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_Redirect" Action="?formdo=list" Head="<th>原地址</th><th>转向地址</th>" Row='<td><a href="redirectitem.aspx?id=@R_ID@">@R_From@</a></td><td>@R_To@</td>'/>

