<%@ Page Language="C#" Inherits="admin_class_batchdo" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<form method="post" action="<%=Para("OperateTable") == "User_Class" ? "classlist" : "contentlist" %>.aspx?formdo=batch" onsubmit="para.value='C_Template='+v.value"><input type="hidden" name="itemid" value="<%=Server.HtmlEncode(Para("itemid")) %>"><input type="hidden" name="para">
模板 <select name="v"><%=ShowTemplate() %></select> <input type="submit" value="批量设置"></form>
