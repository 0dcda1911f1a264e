<%@ Page Language="C#" Inherits="admin_function_tempitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>模板片段</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>模板片段</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_Temp"/>
<p>名称 <input name="T_Name" value="<%=Formitem["T_Name"] %>"/></p>
<p>内容<br/><textarea name="T_Content"><%=Formitem["T_Content"] %></textarea></p>
<p>说明 <input name="T_Memo" value="<%=Formitem["T_Memo"] %>"/></p>
<input type="submit" value="保存"/></form>
