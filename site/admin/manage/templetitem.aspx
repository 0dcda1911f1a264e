<%@ Page Language="C#" Inherits="admin_manage_templetitem" %>
<%@ Register TagPrefix="uc" TagName="FormItem" Src="/common/formitem.ascx" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>模板</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>模板</h3><form method="post" target="hidform" action="?formdo=item&id=<%=Formitem["T_ID"] %>"><uc:FormItem ID="Formitem" runat="server" Table="User_Template" />
名称 <input name="T_Name" value="<%=Formitem["T_Name"] %>" /><br />文件 /template/html/<input name="T_Path" value="<%=Formitem["T_Path"] %>" /><br />
类型 <input name="T_Type" value="<%=Formitem["T_Type"] %>" size="3" /> 0首页 1内容 2栏目 3搜索 4比较，1n为同类的其它模板<br />
禁用字段 <span id="spnfield"></span> <a href="#" onclick="open('selectfield.aspx?tid=2&notin=<%=Formitem["T_Disabled"] %>')">选择</a><br />
<textarea name="T_Memo" rows="3" cols="60"><%=Formitem["T_Memo"] %></textarea><br /><input type="submit" value="保存" /></form>
<script>function AddField(s){s.split('|').forEach(function(f){f=f.split(',');if(f[1])$T('spnfield').innerHTML+='<label><input type="checkbox" name="T_Disabled" value="'+f[0]+'" checked />'+f[1]+'</label> ';});}AddField('<%=HttpUtility.JavaScriptStringEncode(GetField(Formitem["T_Disabled"])) %>');</script></body></html>
