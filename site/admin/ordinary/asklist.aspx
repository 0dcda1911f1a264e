<%@ Page Language="C#" Inherits="admin_ordinary_asklist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>留言</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>留言</h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_Ask" Fields="A_ID,A_Title,A_Name,A_Time,iif(A_Status=1,'已回复','') as S" Head="<th>标题</th><th>留言人</th><th>时间</th><th>状态</th>" Row='<td><a href="askitem.aspx?id=@A_ID@">@A_Title@</a></td><td>@A_Name@</td><td>@A_Time@</td><td>@S@</td>' />
</body></html>
