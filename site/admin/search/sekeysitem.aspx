<%@ Page Language="C#" Inherits="admin_search_sekeysitem" %><!--#include virtual="h.inc"-->
<h3>来访记录</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_VisitedReport" />
<p><%=Formitem["V_Date"]%> <%=Formitem["V_Engine"]%> 关键词：<%=Formitem["V_Key"]%> 页面：<%=Formitem["V_Url"]%> IP：<%=Formitem["V_IP"]%> 停留：<%=Formitem["V_StayTime"]%>秒 <%=GetStopType(Formitem["V_Stop"])%></p>
备注 <input name="V_Memo" value="<%=Formitem["V_Memo"]%>"> <input type="submit" value="保存"></form>
<form name="c" method="post" target="hidform" action="?formdo=item&Client=1"><input type="hidden" name="C_ID" value="0"><input type="hidden" name="C_CID" value="0"><input type="hidden" name="V_ID" value="<%=Formitem["V_ID"]%>"><input type="hidden" name="C_Session" value="<%=Formitem["V_Session"]%>">
客户 <input name="C_Name"> <input type="button" value="选择" onclick="open('selectclient.aspx')"> 客户说明 <input name="C_Memo"><br>联系记录 <input name="C_CMemo"> <input type="submit" value="保存为客户咨询"></form>
