<%@ Page Language="C#" Inherits="admin_function_tipitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>帮助提示</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>帮助提示</h3><form method="post" target="hidform" action="/admin/formdo.aspx?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_Tip"/>
<p>代码 <input name="T_Code" value="<%=Formitem["T_Code"] %>"/></p>
<p>内容<br/><textarea name="T_Content"><%=Formitem["T_Content"] %></textarea></p>
<input type="submit" value="保存"/></form>
