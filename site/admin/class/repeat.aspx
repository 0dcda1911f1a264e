<%@ Page Language="C#" Inherits="admin_class_repeat" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>重复内容</h3>
<uc:PageContent ID="PageContent" runat="server" Table="User_Content" Where="C_Repeat=1" Action="contentlist.aspx?formdo=list" Head="<th>标题</th><th>栏目</th><th>路径</th>" Row='<td><a href="contentitem.aspx?id=@C_ID@">@C_Title@</a></td><td>@CName@</td><td>@C_Url@</td>' />
