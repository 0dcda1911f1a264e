function $T(id) { return document.getElementById(id); }
function ReturnPage() { location.href = document.referrer || location.href; }
function SelectAll(box) {
    var list = document.getElementsByName('itemid');
    for (var i = 0; i < list.length; i++) { list[i].checked = box.checked; }
}
function SelectRow(box) { box.parentNode.parentNode.className = box.checked ? 'selected' : ''; }
function CheckGroup(box, codes) {
    var list = document.getElementsByName('chkpop');
    for (var i = 0; i < list.length; i++) {
        if ((',' + codes).indexOf(',' + list[i].value + ',') > -1) { list[i].checked = box.checked; }
    }
}
function checkRowToggle(id) {
    var box = $T('box_' + id), ids = (top.o_selected = top.o_selected || {});
    if (box.checked) { ids[id] = $T('ahr' + id).innerHTML; } else { delete ids[id]; }
}
function ShowSelectTip(el, n) { el.title = '得分越高，内容越完整。'; }
function CheckRefresh() {
    if ($T('trcode')) { $T('trcode').style.display = ''; $T('imgcode').src = '/operate.aspx?sel=1&t=' + new Date().getTime(); }
}
function CheckRepeat() {
    var f = top.o_parentFrame.document.forms[0];
    if (confirm('内容与已有的内容重复，仍然保存吗？')) { f.Repeat.value = '1'; f.submit(); }
}
function Tip() { alert('保存完成！'); }
function RefreshClass(pid) { parent.location.href = '/admin/class/default.aspx?pid=' + pid; }
var o_pageTemplate = {};
if (window.name == 'main' || window.name == 'list' || window == top) { top.o_parentFrame = window; }
