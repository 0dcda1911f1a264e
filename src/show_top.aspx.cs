/*
 * Class page header whose GetClassPath renders the pid class's ancestors as links back to the
 * class listing.
 */
using System;
using WebCode;
public partial class admin_class_class_top : WebCode.adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }

    protected string GetClassPath()
    {
        return UserClass.GetInstance().GetPathString(Para("pid"), "<a href=\"/admin/class/default.aspx?pid=@id@&layer=@layer@\" target=\"main\">@name@</a>");
    }
}
