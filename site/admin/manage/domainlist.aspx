<%@ Page Language="C#" Inherits="admin_manage_domainlist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>域名绑定</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>域名绑定 <a href="domainitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_Domain" Action="?formdo=list" Head="<th>域名</th><th>首页地址</th>" Row='<td><a href="domainitem.aspx?id=@D_ID@">@D_Name@</a></td><td>@D_Url@</td>'/>

