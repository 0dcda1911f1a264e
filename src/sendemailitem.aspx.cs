/*
 * Admin page that saves an outgoing email record and sends it. When no S_EML value is posted, the
 * first uploaded file becomes the message file and the send time is set. After a successful save,
 * a background thread mails that file to every Sys_Email address with E_Status=1.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Threading;

public partial class admin_email_sendemailitem : WebCode.adminBase
{
    protected common_formitem Formitem;
    protected void Page_Load(object sender, EventArgs e)
    {
        if (Para("formdo") == "item")
        {
            
            string fileName = "";
            // A posted S_EML value skips the upload, so fileName stays empty and no mail thread is
            // started.
            if (Para("S_EML") == "")
            {
                WebCode.UploadFile uploadFile = new WebCode.UploadFile();
                List<string> fileList = uploadFile.StartUploadFile();
                if (fileList.Count > 0)
                {
                    fileName = fileList[0];
                }
                else
                {
                    // With no uploaded file, the request stops here before anything is saved.
                    WebCode.function.Alert("文件上载失败！");
                    Response.End();
                    return;
                }

            }

            Dictionary<string, string> data = ds.FormToData();

            if (!string.IsNullOrEmpty(fileName))
            {
                data["s_eml"] = fileName;
                data["s_date"] = Now();
            }

            if (ds.SaveData(data))
            {
                if (!string.IsNullOrEmpty(fileName))
                {
                    Thread thread = new Thread(SendMail);
                    // SendMail takes no arguments, so the mapped file path travels in the thread's
                    // Name and is read back through Thread.CurrentThread.Name.
                    thread.Name = Server.MapPath("/upload/file/" + fileName);
                    thread.Start();
                }
                ScriptReturnPage();
            }
            Response.End();
        }
        
    }


    private void SendMail()
    {
        // Each returned row contributes its E_Name through the @E_Name@ template.
        List<string> emailList = ds.GetDataList("select E_Name from  Sys_Email where E_Status=1 ", "@E_Name@");
        WebCode.Email.GetInstance().SendEML(emailList, Thread.CurrentThread.Name);
    
    }
}
