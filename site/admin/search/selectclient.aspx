<%@ Page Language="C#" Inherits="admin_search_selectclient" %><!--#include virtual="h.inc"-->
<h3>选择客户</h3>
<uc:PageContent ID="PageContent" runat="server" Table="sys_Client" Delete="false" Head="<th>名称</th><th>说明</th><th>时间</th>" Row='<td><a href="#" title="@C_Memo@" onclick="var f=opener.document.forms.c;f.C_ID.value=@C_ID@;f.C_Name.value=this.textContent;f.C_Memo.value=this.title;close()">@C_Name@</a></td><td>@C_Memo@</td><td>@C_Time@</td>' />
