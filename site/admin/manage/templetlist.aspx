<%@ Page Language="C#" Inherits="admin_manage_templetlist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>模板</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>模板 <a href="?type=0">首页</a> <a href="?type=1">内容</a> <a href="?type=2">栏目</a> <a href="?type=3">搜索</a> <a href="?type=4">比较</a> <a href="templetitem.aspx">增加</a> <a href="/admin/class/listfile.aspx?dir=html">文件</a> <a href="buildcodelist.aspx">代码</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="User_Template" Action="?formdo=list" Head="<th>名称</th><th>文件</th><th>类型</th>" Row='<td><a href="templetitem.aspx?id=@T_ID@">@T_Name@</a></td><td><a href="/admin/class/file.aspx?dir=html&fn=@T_Path@">@T_Path@</a></td><td>@T_Type@</td>' />
</body></html>
