<%@ Page Language="C#" Inherits="admin_public_startext" %>
<!DOCTYPE html><meta charset="utf-8"><title>扩展服务</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>扩展服务</h3><form id="form1" runat="server"><p>扩展服务的说明见 /template/extendservice.inc。</p><a href="?do=start">开始</a> <a href="?do=continue">继续</a></form>
