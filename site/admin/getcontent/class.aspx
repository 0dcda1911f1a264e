<%@ Page Language="C#" Inherits="admin_getcontent_class" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<a href="class.aspx?nid=<%=Server.UrlEncode(Para("nid")) %>">顶级</a> <%=GetClass() %><hr>
<%=ds.GetDataString("select C_ID,C_Title from User_Content where C_CID=? and instr(?,','||C_ID||',')=0", "<input type=\"checkbox\" id=\"box_@C_ID@\" onclick=\"checkRowToggle('@C_ID@')\"><a id=\"ahr@C_ID@\">@C_Title@</a><br>", WebCode.function.GetNumber(Para("pid")), "," + Para("nid") + ",") %>
