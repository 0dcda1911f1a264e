<%@ Page Language="C#" Inherits="admin_class_classitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<script runat="server">string FieldOrPara(string c, string p) { return Para("id") == "" ? Server.HtmlEncode(Para(p)) : Formitem[c]; }</script>
<!DOCTYPE html><meta charset="utf-8"><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>栏目</h3><form method="post" target="hidform" action="?formdo=item"><uc:FormItem ID="Formitem" runat="server" Table="User_Class" />
<input type="hidden" name="C_ParentID" value="<%=FieldOrPara("C_ParentID", "pid") %>"><input type="hidden" name="CUrl" value="<%=Formitem["C_Url"] %>">
名称 <input name="C_Name" value="<%=Formitem["C_Name"] %>"> 别名 <input name="C_Alias" value="<%=Formitem["C_Alias"] %>"><br>
标题 <input name="C_Title" size="60" value="<%=Formitem["C_Title"] %>"><br>
路径 <input name="C_Url" value="<%=Formitem["C_Url"] %>"> <%=GetTip("1-1") %> 排序 <input name="C_Order" size="4" value="<%=Formitem["C_Order"] %>"> <label><input type="checkbox" name="C_Repeat" value="1" <%=Formitem["C_Repeat"] == "1" ? "checked" : "" %>>重复页</label><br>
模板 <select name="C_Template"><option value="0">默认</option><%=ds.GetDataString("select T_ID,T_Name from User_Template where T_Type=2", "<option value=\"@T_ID@\">@T_Name@</option>") %></select>
内容模板 <select name="C_CTemplate"><option value="0">默认</option><%=ds.GetDataString("select T_ID,T_Name from User_Template where T_Type=1", "<option value=\"@T_ID@\">@T_Name@</option>") %></select>
类型 <select name="C_Type"><option value="0">文章</option><option value="1">产品</option></select><br>
关键词 <input name="C_Keywords" size="60" value="<%=Formitem["C_Keywords"] %>"><br>
标签 <input name="C_Tags" size="60" value="<%=Formitem["C_Tags"] %>"> <%=Formitem["C_Density"] %><br>
内链 <input name="C_Link" size="60" value="<%=Formitem["C_Link"] %>"><br>
描述 <textarea name="C_Description"><%=Formitem["C_Description"] %></textarea> 说明 <textarea name="C_Explain"><%=Formitem["C_Explain"] %></textarea><br>
比较字段 <textarea name="C_Compare"><%=Formitem["C_Compare"] %></textarea> 录入文件 <input name="C_Input" value="<%=Formitem["C_Input"] %>"><br>
<input type="submit" value="保存"></form>
<script>var f = document.forms[0]; f.C_Template.value = '<%=Formitem["C_Template"] %>' || 0; f.C_CTemplate.value = '<%=FieldOrPara("C_CTemplate", "template") %>' || 0; f.C_Type.value = '<%=FieldOrPara("C_Type", "type") %>' || 0;</script>
