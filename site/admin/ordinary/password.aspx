<%@ Page Language="C#" Inherits="admin_ordinary_password" %>
<!DOCTYPE html><meta charset="utf-8"><title>修改密码</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>修改密码（<%=ainfo.Name %>）</h3><form method="post" target="hidform" action="?formdo=item">
<p>新密码 <input name="A_Password" type="password"/></p><input type="submit" value="保存"/></form><iframe name="hidform" class="hid"></iframe>
