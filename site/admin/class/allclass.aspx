<%@ Page Language="C#" Inherits="admin_class_allclass" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>所有栏目</h3>
<uc:PageContent ID="PageContent" runat="server" Table="User_Class" Action="?formdo=list" Head="<th>名称</th><th>上级</th><th>路径</th>" Row='<td><a href="classitem.aspx?id=@C_ID@">@C_Name@</a></td><td>@CName@</td><td>@C_Url@</td>' />
