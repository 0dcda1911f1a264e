<%@ Page Language="C#" Inherits="admin_manage_setweb" %>
<!DOCTYPE html><meta charset="utf-8"><title>网站设置</title><link rel="stylesheet" href="/admin/css/admin.css"><script src="/admin/js/admin.js"></script>
<h3>网站设置</h3><form method="post" target="hidform" action="?formdo=item"><table>
<% string[] a = "WebID,网站代码,WebName,网站名称,WatermarkAlpha,水印透明度,Watermark,水印图片,EndDate,到期日期,Email,邮箱,Language,语言,NoExtend,关闭扩展,ExtendEndDate-33,扩展33到期,ExtendEndDate-37,扩展37到期,ExtendEndDate-5,扩展5到期,ExtendEndDate-31,扩展31到期,ExtendEndDate-41,扩展41到期".Split(',');
for (int i = 0; i < a.Length; i += 2) { %><tr><td><%=a[i + 1] %></td><td><input name="<%=a[i] %>" size="40" value="<%=HttpUtility.HtmlAttributeEncode(WebCode.function.GetSysData(a[i])) %>"/></td></tr><% } %>
</table><input type="submit" value="保存"/></form><iframe name="hidform" class="hid"></iframe>
