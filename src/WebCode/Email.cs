/*
 * Moves mail between the configured server and the site: GetEmails pulls each message over POP3
 * into Sys_EmailBox, saving attachments under /upload/email/, and SendEML sends a saved .eml file
 * over SMTP to each address separately. Host, ports and credentials come from configuration;
 * failures go to TempLog.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Web;
using MailKit.Net.Pop3;
using MailKit.Net.Smtp;
using MimeKit;

namespace WebCode
{
    public class Email
    {
        private static Email instance = new Email();

        public static Email GetInstance()
        {
            return instance;
        }

        private static string Host
        {
            get { return function.GetConfigValue("MailHost"); }
        }

        private static int Port(string s_key)
        {
            return function.GetNumber(function.GetConfigValue(s_key));
        }

        private static void Log(string s_text)
        {
            TempLog.GetLogger("Email").WriteLog(s_text);
        }

        public void GetEmails()
        {
            try
            {
                using (Pop3Client client = new Pop3Client())
                {
                    client.Connect(Host, Port("Pop3Port"));
                    client.Authenticate(function.GetConfigValue("MailUser"), function.GetConfigValue("MailPassword"));
                    for (int i = 0; i < client.Count; i++)
                    {
                        MimeMessage message = client.GetMessage(i);
                        string s_id = message.MessageId ?? "";
                        // Messages without a Message-ID are saved on every fetch; others only if
                        // no stored row has that ID.
                        if (s_id == "" || !DataSet.GetInstance().IsExist("select B_ID from Sys_EmailBox where B_MessageID=?", s_id))
                        {
                            SaveEmail(message, s_id);
                        }
                        // Every message is marked for deletion, saved or not. POP3 applies
                        // deletions at Disconnect(true), so an error before it leaves them on the
                        // server, and the Message-ID check keeps the next fetch from duplicating
                        // rows.
                        client.DeleteMessage(i);
                    }
                    client.Disconnect(true);
                }
            }
            catch (Exception ex)
            {
                Log("GetEmails | error=" + ex.Message);
                function.Alert("接收邮件失败：" + ex.Message);
            }
        }

        private void SaveEmail(MimeMessage message, string s_id)
        {
            string s_dir = function.MapPath("/upload/email/");
            Directory.CreateDirectory(s_dir);
            List<string> files = new List<string>();
            foreach (MimeEntity entity in message.Attachments)
            {
                MimePart part = entity as MimePart;
                // Characters unsafe in file names, plus ',' which separates names in B_File,
                // become '_'; a non-MimePart attachment is named attachment.eml.
                string s_name = Regex.Replace((part == null ? null : part.FileName) ?? "attachment.eml", @"[\x00-\x1f\\/:*?""<>|,#%&;]", "_");
                // A 14-digit timestamp and six hex characters of a new GUID keep names unique, so
                // "a:b.txt" is stored as that prefix plus "_a_b.txt".
                s_name = DateTime.Now.ToString("yyyyMMddHHmmss") + Guid.NewGuid().ToString("N").Substring(0, 6) + "_" + s_name;
                using (FileStream stream = File.Create(s_dir + s_name))
                {
                    if (part == null)
                    {
                        // Non-part entities are written whole; parts are decoded to raw content,
                        // and a part without content leaves an empty file.
                        entity.WriteTo(stream);
                    }
                    else if (part.Content != null)
                    {
                        part.Content.DecodeTo(stream);
                    }
                }
                files.Add(s_name);
            }
            Table table = new Table("Sys_EmailBox");
            table["B_From"] = message.From.ToString();
            table["B_To"] = message.To.ToString();
            table["B_Subject"] = message.Subject;
            // A missing Date header leaves MinValue, so the receive time is used instead.
            table["B_Date"] = (message.Date == DateTimeOffset.MinValue ? DateTime.Now : message.Date.LocalDateTime).ToString("yyyy-MM-dd HH:mm:ss");
            // The HTML body is kept as is; plain text is HTML-encoded with newlines turned into
            // <br />.
            table["B_Body"] = message.HtmlBody ?? HttpUtility.HtmlEncode(message.TextBody ?? "").Replace("\n", "<br />");
            table["B_File"] = string.Join(",", files.ToArray());
            table["B_MessageID"] = s_id;
            table["B_Read"] = "0";
            table.Add();
        }

        public void SendEML(List<string> addresses, string s_path)
        {
            try
            {
                MimeMessage message = MimeMessage.Load(s_path);
                // The envelope sender is the file's first From mailbox; a file without one fails
                // here and is only logged.
                MailboxAddress sender = message.From.Mailboxes.First();
                using (SmtpClient client = new SmtpClient())
                {
                    client.Connect(Host, Port("SmtpPort"));
                    if (client.AuthenticationMechanisms.Count > 0)
                    {
                        client.Authenticate(function.GetConfigValue("MailUser"), function.GetConfigValue("MailPassword"));
                    }
                    foreach (string s_address in addresses)
                    {
                        try
                        {
                            // Each address is a separate envelope recipient with the file's
                            // headers unchanged, so one bad address is logged and the rest still
                            // go out.
                            client.Send(message, sender, new MailboxAddress[] { MailboxAddress.Parse(s_address.Trim()) });
                        }
                        catch (Exception ex)
                        {
                            Log("SendEML " + s_address + " | error=" + ex.Message);
                        }
                    }
                    client.Disconnect(true);
                }
            }
            catch (Exception ex)
            {
                Log("SendEML " + s_path + " | error=" + ex.Message);
            }
        }
    }
}
