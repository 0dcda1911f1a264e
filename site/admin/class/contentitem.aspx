<%@ Page Language="C#" Inherits="admin_class_contentitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<script runat="server">string V(string c, string p) { return Para("id") == "" ? Server.HtmlEncode(p) : Formitem[c]; }</script>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>内容</h3><form method="post" target="hidform" action="?formdo=item" onsubmit="CRelation.value=C_Correlate.value+','+C_Product.value"><uc:FormItem ID="Formitem" runat="server" Table="User_Content" />
<input type="hidden" name="C_CID" value="<%=V("C_CID", Para("cid")) %>"><input type="hidden" name="CUrl" value="<%=Formitem["C_Url"] %>"><input type="hidden" name="CImage" value="<%=Formitem["C_Image"] %>"><input type="hidden" name="Repeat" value="0"><input type="hidden" name="CRelation">
标题 <input name="C_Title" size="60" value="<%=Formitem["C_Title"] %>"><br>
路径 <input name="C_Url" value="<%=Formitem["C_Url"] %>"> <%=GetTip("1-2") %> 更新 <input name="C_Update" value="<%=V("C_Update", Now()) %>"> <label><input type="checkbox" name="C_Repeat" value="1" <%=Formitem["C_Repeat"] == "1" ? "checked" : "" %>>重复页</label><br>
模板 <select name="C_Template"><option value="0">默认</option><%=ds.GetDataString("select T_ID,T_Name from User_Template where T_Type=1", "<option value=\"@T_ID@\">@T_Name@</option>") %></select>
类型 <select name="C_Type"><option value="0">文章</option><option value="1">产品</option></select>
状态 <select name="C_Status"><option value="1">发布</option><option value="2">推荐</option><option value="0">草稿</option></select><br>
标签 <input name="C_Tags" size="60" value="<%=Formitem["C_Tags"] %>"> <%=Formitem["C_Density"] %><br>
内链 <input name="C_Link" value="<%=Formitem["C_Link"] %>"> 图片 <input name="C_Image" value="<%=Formitem["C_Image"] %>"> <label><input type="checkbox" name="chkwater" value="1">水印</label><br>
摘要 <textarea name="C_Summary"><%=Formitem["C_Summary"] %></textarea><br>
正文 <textarea name="C_Content" cols="80" rows="12"><%=Formitem["C_Content"] %></textarea> #page# 分页<br>
相关 <input name="C_Correlate" value="<%=Formitem["C_Correlate"] %>"><input type="button" value="选择" onclick="P('C_Correlate')"> 组合 <input name="C_Product" value="<%=Formitem["C_Product"] %>"><input type="button" value="选择" onclick="P('C_Product')"> <%=Server.HtmlEncode(GetRelationContent(Para("id"))) %><br>
<input type="submit" value="保存"></form>
<script>var f = document.forms[0]; f.C_Template.value = '<%=V("C_Template", Para("template")) %>' || 0; f.C_Type.value = '<%=V("C_Type", Para("type")) %>' || 0; f.C_Status.value = '<%=V("C_Status", "1") %>';
function P(n) { open('/admin/getcontent/default.aspx?f=' + n + '&nid=<%=WebCode.function.GetNumber(Para("id")) %>,' + f[n].value, 'pick'); }</script>
