<%@ Page Language="C#" Inherits="admin_manage_urlrewritelist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>URL重写</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>URL重写 <a href="urlrewriteitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_Rewrite" Action="?formdo=list" Order="R_Order,R_ID" Head="<th>名称</th><th>规则</th><th>重写为</th><th>顺序</th>" Row='<td><a href="urlrewriteitem.aspx?id=@R_ID@">@R_Name@</a></td><td>@R_From@</td><td>@R_To@</td><td>@R_Order@</td>'/>

