<%@ Page Language="C#" Inherits="admin_spider_dict" %><!--#include virtual="/admin/search/h.inc"-->
<h3>分词词典（每行一个词，保存后立即生效）</h3><form method="post" target="hidform" action="?formdo=item"><textarea name="text"><%=HttpUtility.HtmlEncode(GetText())%></textarea><br><input type="submit" value="保存"></form><iframe name="hidform" class="hid"></iframe>
