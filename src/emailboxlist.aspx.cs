/*
 * Admin inbox list page: when formdo is receive, Page_Load asks the shared Email instance to fetch
 * mail before the list renders, and the read case does nothing.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

public partial class admin_email_emailboxlist : WebCode.adminBase
{
    protected common_pageContent PageContent;
    
    protected void Page_Load(object sender, EventArgs e)
    {
        switch (Para("formdo"))
        {
            case "receive":
               WebCode.Email.GetInstance().GetEmails();
               break;
            case "read":

                break;
        }

        

    }
}
