function ShowCompareClass(img) {
    var tr = img.parentNode.parentNode.parentNode, show = tr.hide;
    tr.hide = !show;
    img.src = '/admin/images/' + (show ? 'minus' : 'plus') + 'Box.gif';
    while ((tr = tr.nextElementSibling) && tr.className != 'cmptr') { tr.style.display = show ? '' : 'none'; }
}
