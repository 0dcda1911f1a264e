<%@ Page Language="C#" Inherits="admin_class_classtree" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css">
<% System.Action<string, string> f = null; f = (p, s) => { foreach (string r in ds.GetDataList("select C_ID,C_Name from User_Class where C_ParentID=? order by C_Order,C_ID", "@C_ID@\n@C_Name@", p)) { string[] a = r.Split('\n'); Response.Write(s + "<a href=\"default.aspx?pid=" + a[0] + "\" target=\"_parent\">" + Server.HtmlEncode(a[1]) + "</a><br>"); if (s.Length < 20) f(a[0], s + "　"); } }; f("0", ""); %>
