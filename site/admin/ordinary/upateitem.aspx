<%@ Page Language="C#" Inherits="admin_ordinary_upateitem" %>
<!DOCTYPE html><html><head><meta charset="utf-8" /><title>批量更新</title><link rel="stylesheet" href="/admin/css/admin.css" /><script src="/admin/js/admin.js"></script></head>
<body><h3>批量更新</h3><table class="list" id="tab"><tr><th>ID</th><th>标题</th><th></th></tr></table><input type="button" value="生成静态页" onclick="Run()" />
<script>var s_list='<%=HttpUtility.JavaScriptStringEncode(GetIDList(Para("idlist"))) %>'.split('|');s_list.pop();
s_list.forEach(function(s){var a=s.split(','),r=$T('tab').insertRow(-1);r.insertCell(0).innerHTML=a[0];r.insertCell(1).textContent=s.substring(a[0].length+1);r.insertCell(2).id='s'+a[0];});
function Run(){var s=s_list.shift();if(s){s=s.split(',')[0];var x=new XMLHttpRequest();x.onload=function(){$T('s'+s).innerHTML=x.responseText;Run();};x.open('GET','buildhtml.aspx?do=build&range=1&radcontent=2&contentstart='+s+'&contentend='+s);x.send();}}</script></body></html>
