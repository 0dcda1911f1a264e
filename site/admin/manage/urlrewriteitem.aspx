<%@ Page Language="C#" Inherits="admin_manage_urlrewriteitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>URL重写</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>URL重写</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_Rewrite"/>
<p>名称 <input name="R_Name" value="<%=Formitem["R_Name"] %>"/></p>
<p>规则（正则） <input name="R_From" value="<%=Formitem["R_From"] %>"/></p>
<p>重写为 <input name="R_To" value="<%=Formitem["R_To"] %>"/></p>
<p>顺序 <input name="R_Order" value="<%=Formitem["R_Order"] %>"/></p>
<input type="submit" value="保存"/></form>
