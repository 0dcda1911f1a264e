<%@ Page Language="C#" Inherits="admin_class_classlist" %>
<%@ Register TagPrefix="uc" TagName="PageContent" Src="/common/pageContent.ascx" %>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>栏目 <a href="classitem.aspx?pid=<%=WebCode.function.GetNumber(Para("pid")) %>&<%=GetInheritClass() %>">增加</a></h3>
<% PageContent.Where = "C_ParentID=" + WebCode.function.GetNumber(Para("pid")); %>
<uc:PageContent ID="PageContent" runat="server" Table="User_Class" Order="C_Order,C_ID" Action="?formdo=list" Head="<th>名称</th><th>路径</th><th>排序</th><th></th>" Row='<td><a href="default.aspx?pid=@C_ID@" target="_parent">@C_Name@</a></td><td>@C_Url@</td><td>@C_Order@</td><td><a href="classitem.aspx?id=@C_ID@">修改</a> <a href="contentlist.aspx?cid=@C_ID@" target="_parent">内容</a></td>' />
<p><select id="para"><option value="0">顶级</option><%=ds.GetDataString("select C_ID,C_Name from User_Class order by C_ParentID,C_Order", "<option value=\"@C_ID@\">@C_Name@</option>") %></select> <input type="button" value="移动" onclick="Do('move')"> <input type="button" value="复制" onclick="Do('copy')"> <input type="button" value="批量" onclick="Do('batch')"></p><iframe name="bat" height="40"></iframe>
<script>function Do(x) { var f = document.forms[0]; f.action = x == 'batch' ? 'batchdo.aspx?type=2' : '?formdo=' + x + '&para=' + $T('para').value; f.target = x == 'batch' ? 'bat' : 'hidform'; f.submit(); f.action = '?formdo=list'; f.target = 'hidform'; }</script>
