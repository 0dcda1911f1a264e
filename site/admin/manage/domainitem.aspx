<%@ Page Language="C#" Inherits="admin_manage_domainitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>域名绑定</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>域名绑定</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_Domain"/>
<p>域名 <input name="D_Name" value="<%=Formitem["D_Name"] %>"/></p>
<p>首页地址 <input name="D_Url" value="<%=Formitem["D_Url"] %>"/></p>
<input type="submit" value="保存"/></form>
