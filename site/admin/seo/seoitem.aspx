<%@ Page Language="C#" Inherits="admin_seo_seoitem" %><!--#include virtual="/admin/search/h.inc"-->
<h3>排名监测</h3><form method="post" target="hidform" action="/admin/formdo.aspx?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="Sys_SEO" />
名称 <input name="S_Name" value="<%=Formitem["S_Name"]%>"><br>网址 <input name="S_Url" value="<%=Formitem["S_Url"]%>"><br>关键词 <input name="S_Keys" value="<%=Formitem["S_Keys"]%>"><br>说明 <input name="S_Memo" value="<%=Formitem["S_Memo"]%>"> <input type="submit" value="保存"></form>
<% if(Para("id")!=""){PageContent.Where="D_SID="+function.GetNumber(Para("id")); %><h3>排名数据 <a href="seodataitem.aspx?sid=<%=function.GetNumber(Para("id"))%>">增加</a></h3>
<uc:PageContent ID="PageContent" runat="server" Table="Sys_SEOData" Order="D_Time desc" Head="<th>日期</th><th>排名</th><th>收录</th><th>说明</th>" Row='<td><a href="seodataitem.aspx?id=@D_ID@">@D_Time@</a></td><td>@D_Rank@</td><td>@D_Count@</td><td>@D_Memo@</td>' /><% } %>
