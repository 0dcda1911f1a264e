<%@ Page Language="C#" Inherits="admin_ordinary_innerlinklist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>内链</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>内链 <a href="innerlinkitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_InnerLink" Head="<th>关键词</th><th>地址</th><th>说明</th>" Row='<td><a href="innerlinkitem.aspx?id=@I_ID@">@I_Name@</a></td><td>@I_URL@</td><td>@I_Title@</td>' />
</body></html>
