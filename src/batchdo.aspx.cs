/*
 * Batch-operation page whose ShowTemplate helper renders the User_Template rows of the requested
 * type as option elements.
 */
using System;
using WebCode;
public partial class admin_class_batchdo : WebCode.adminBase
{
    protected void Page_Load(object sender, EventArgs e)
    {

    }


    protected string ShowTemplate()
    {

        // The type parameter is passed through function.GetNumber before it is joined into the
        // query.
        return ds.GetDataString("select T_Name,T_ID,T_Path  from User_Template where T_Type=" + function.GetNumber(Para("type")), "<option value=\"@T_ID@\">@T_Name@(@T_Path@)</option>");

    }



}
