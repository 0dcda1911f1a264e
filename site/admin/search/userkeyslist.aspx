<%@ Page Language="C#" Inherits="admin_search_userkeyslist" %><!--#include virtual="h.inc"-->
<h3>用户搜索词 <a href="userkey.aspx">排行</a></h3><!--#include virtual="rang.inc"--><% PageContent.Where=GetWhere(); %>
<uc:PageContent ID="PageContent" runat="server" Table="User_Keys" Fields="*,replace(replace(replace(replace(replace(K_Name,'%','%25'),'&','%26'),'#','%23'),'+','%2B'),char(34),'%22') as u" Head="<th>关键词</th><th>结果数</th><th>时间</th><th>IP</th><th></th>" Row='<td>@K_Name@</td><td>@K_Count@</td><td>@K_Time@</td><td>@K_IP@</td><td><a href="?do=add&Key=@u@" target="hidform">加入快速结果</a></td>' />
