<%@ Page Language="C#" Inherits="admin_class_list" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<% PageContent.Where = "C_CID in (" + WebCode.UserClass.GetInstance().GetChildIdList(WebCode.function.GetNumber(Para("cid"))) + ")"; %>
<uc:PageContent ID="PageContent" runat="server" Table="User_Content" Action="contentlist.aspx?formdo=list" Head="<th>标题</th><th>路径</th>" Row='<td><a href="contentitem.aspx?id=@C_ID@">@C_Title@</a></td><td>@C_Url@</td>' />
