<%@ Page Language="C#" Inherits="admin_manage_adminlist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>管理员</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>管理员 <a href="adminitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_Admin" Fields="A_ID,A_Name,A_OnLineTime" Head="<th>名称</th><th>最后登录</th>" Row='<td><a href="adminitem.aspx?id=@A_ID@">@A_Name@</a></td><td>@A_OnLineTime@</td>'/>

