<%@ Page Language="C#" Inherits="admin_class_search" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<form>标题 <input name="wd" value="<%=Server.HtmlEncode(Para("wd")) %>"> <input type="submit" value="搜索"></form>
<% PageContent.Where = "C_Title like '%" + WebCode.function.GetSafeString(Para("wd")) + "%'"; %>
<uc:PageContent ID="PageContent" runat="server" Table="User_Content" Action="?formdo=list" Head="<th>标题</th><th>栏目</th><th>更新</th>" Row='<td><a href="contentitem.aspx?id=@C_ID@">@C_Title@</a></td><td>@CName@</td><td>@C_Update@</td>' />
