<%@ Page Language="C#" Inherits="admin_manage_adminitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>管理员</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>管理员</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_Admin"/>
<p>名称 <input name="A_Name" value="<%=Formitem["A_Name"] %>"/></p><p>密码 <input name="A_Password" type="password"/> 不修改请留空</p>
<%=GetPopedomList(Formitem["A_Popedom"]) %><input type="submit" value="保存"/></form>
