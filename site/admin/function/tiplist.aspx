<%@ Page Language="C#" Inherits="admin_function_tiplist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>帮助提示</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>帮助提示 <a href="tipitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_Tip" Head="<th>代码</th><th>内容</th>" Row='<td><a href="tipitem.aspx?id=@T_ID@">@T_Code@</a></td><td>@T_Content@</td>'/>

