public partial class admin_class_allclass
{
    /// <summary>
    /// Gives the page's code its PageContent list control, for instance to attach a RowContent
    /// handler.
    /// </summary>
    protected WebCode.PageContent PageContent;
}

public partial class admin_class_repeat
{
    protected WebCode.PageContent PageContent;
}

public partial class admin_class_search
{
    protected WebCode.PageContent PageContent;
}

public partial class admin_manage_templetlist
{
    protected WebCode.PageContent PageContent;
}
