<%@ Page Language="C#" Inherits="admin_admin_left" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css">
<body class="left"><% string g = ""; foreach (string s in ds.GetDataList("select * from Sys_Popedom order by P_MOrder,P_Order", "@P_Code@\n@P_Type@\n@P_Name@\n@P_Url@")) { string[] a = s.Split('\n'); int c = WebCode.function.GetNumber(a[0]); if (c < ainfo.Popedom.Length && ainfo.Popedom[c] == '1') { if (a[1] != g) { g = a[1]; %><h4><%=g %></h4><% } %><a href="<%=a[3] %>" target="main"><%=a[2] %></a><% } } %><%=GetExtendService() %>
