<%@ Page Language="C#" Inherits="admin_manage_redirectitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>301转向</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>301转向</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_Redirect"/>
<p>原地址 <input name="R_From" value="<%=Formitem["R_From"] %>"/></p>
<p>转向地址 <input name="R_To" value="<%=Formitem["R_To"] %>"/></p>
<input type="submit" value="保存"/></form>
