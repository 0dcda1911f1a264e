<%@ Page Language="C#" Inherits="admin_function_csharpitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><title>C#函数</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>C#函数</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_CSharp"/>
<p>名称 <input name="C_Name" value="<%=Formitem["C_Name"] %>"/></p>
<p>方法（public static string 名称(string a){...}）<br/><textarea name="C_Content"><%=Formitem["C_Content"] %></textarea></p>
<p>说明 <input name="C_Memo" value="<%=Formitem["C_Memo"] %>"/></p>
<input type="submit" value="保存"/></form>
