<%@ Page Language="C#" Inherits="admin_search_fasttiplist" %><!--#include virtual="h.inc"-->
<h3>快速结果 <a href="fasttipitem.aspx">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_FastResult" Action="?formdo=list" Order="F_Deleted,F_Order,F_Count desc" Head="<th>关键词</th><th>拼写</th><th>结果数</th><th>排序</th><th>已移除</th>" Row='<td><a href="fasttipitem.aspx?id=@F_ID@">@F_Key@</a></td><td>@F_Spell@</td><td>@F_Count@</td><td>@F_Order@</td><td>@F_Deleted@</td>' />
<input type="button" value="移除选中" onclick="var f=document.forms[0];f.action+='&remove=1';f.submit()">
