/*
 * Exercises the admin mail pages end to end. Deliver speaks SMTP to the port named in web.config
 * and drops raw messages into the mailbox also named there. The tests then read those messages
 * back through the admin pages, or upload .eml files for sending. Setting pulls both values out of
 * web.config by regex, so delivery depends on the site's configuration. The send test cannot read
 * results at once, because copies appear later in per-address folders beside the site, so it polls
 * for them.
 */
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace Web.Tests
{
    public class MailTests
    {
        /// <summary>
        /// Re-reads web.config on every call and takes the first `"key" value="..."` match. A
        /// missing key yields an empty string, and int.Parse in Deliver then throws.
        /// </summary>
        static string Setting(string key) => Regex.Match(File.ReadAllText(Path.Combine(Site.Dir, "web.config")), "\"" + key + "\" value=\"([^\"]*)").Groups[1].Value;

        // Puts messages into the site's mailbox through a plain SMTP dialogue with the stand-in.
        static async Task Deliver(params string[] messages)
        {
            using var tcp = new TcpClient("127.0.0.1", int.Parse(Setting("SmtpPort")));
            var stream = tcp.GetStream();
            var reader = new StreamReader(stream);
            // Sends one command, then requires the next reply line to start with 2 or 3. Passing
            // null sends nothing and only reads. Each reply is read as a single line.
            async Task Say(string line)
            {
                if (line != null) await stream.WriteAsync(Encoding.UTF8.GetBytes(line + "\r\n"));
                Assert.Matches("^[23]", await reader.ReadLineAsync());
            }
            // Consumes the greeting first; without this, every later check would read the reply to
            // the previous command.
            await Say(null);
            await Say("HELO test");
            foreach (var m in messages)
            {
                await Say("MAIL FROM:<test@example.com>");
                await Say("RCPT TO:<" + Setting("MailUser") + ">");
                await Say("DATA");
                // The trailing CRLF and dot end the DATA block. Each message is its own
                // MAIL/RCPT/DATA transaction within one session.
                await Say(m + "\r\n.");
            }
            await Say("QUIT");
        }

        /// <summary>
        /// The Message-ID is built from the subject, so delivering the same text twice produces two
        /// messages with the same ID.
        /// </summary>
        static string Message(string subject, string body) => $"From: test@example.com\r\nSubject: {subject}\r\nMessage-ID: <{subject}@test>\r\nMIME-Version: 1.0\r\n{body}";

        [Fact]
        public async Task ReceiveShowsMessagesAndAttachmentsOnce()
        {
            var site = await Site.Admin();
            string plain = Site.Unique("plain"), withFile = Site.Unique("file");
            var one = Message(plain, "Content-Type: text/plain\r\n\r\nfirst <body>");
            // The plain message is delivered twice with one Message-ID, and the list must still
            // show it only once. The third message is multipart with a base64 text attachment.
            await Deliver(one, one, Message(withFile, "Content-Type: multipart/mixed; boundary=XX\r\n\r\n--XX\r\nContent-Type: text/plain\r\n\r\nsecond\r\n--XX\r\n"
                + "Content-Type: text/plain\r\nContent-Disposition: attachment; filename=note.txt\r\nContent-Transfer-Encoding: base64\r\n\r\naGVsbG8=\r\n--XX--"));
            // Loading the list with formdo=receive is what brings the delivered messages in; every
            // assertion below depends on this request.
            var list = await site.Text("/admin/email/emailboxlist.aspx?formdo=receive");
            Assert.Single(Regex.Matches(list, plain));
            var id = Regex.Match(list, "emailboxitem.aspx\\?id=(\\d+)\">" + withFile).Groups[1].Value;
            var item = await site.Text("/admin/email/emailboxitem.aspx?id=" + id);
            // The saved attachment sits under /upload/email, with a word-character prefix before
            // the original filename. It is then downloaded and must equal the decoded text
            // asserted below.
            var file = Regex.Match(item, "href=\"(/upload/email/\\w+_note.txt)\"").Groups[1].Value;
            Assert.Contains("second", item);
            Assert.Equal("hello", await site.Text(file));
            var first = Regex.Match(list, "emailboxitem.aspx\\?id=(\\d+)\">" + plain).Groups[1].Value;
            // "first <body>" must come back as &amp;lt; and &amp;gt;, which pins the page's double
            // HTML encoding of plain-text bodies.
            Assert.Contains("first &amp;lt;body&amp;gt;", await site.Text("/admin/email/emailboxitem.aspx?id=" + first));
        }

        /// <summary>
        /// Posts the send form as multipart and returns the reply body without checking the status.
        /// When eml is null no file part is added, which is how SendWithoutFileAlerts reaches the
        /// failure reply.
        /// </summary>
        static async Task<string> Upload(Site site, string title, byte[] eml)
        {
            var form = new MultipartFormDataContent { { new StringContent("Sys_SendEmail"), "OperateTable" }, { new StringContent(""), "OperateTable_ID" }, { new StringContent(title), "S_Title" } };
            if (eml != null) form.Add(new ByteArrayContent(eml), "file", "letter.eml");
            return await (await site.Http.PostAsync("/admin/email/sendemailitem.aspx?formdo=item", form)).Content.ReadAsStringAsync();
        }

        [Fact]
        public async Task SendEmlGoesToEveryActiveAddress()
        {
            var site = await Site.Admin();
            // Three unique addresses with statuses 1, 1 and 0. Only the first two are expected to
            // receive a copy.
            var names = new[] { "1", "1", "0" }.Select(s => (Site.Unique("to") + "@example.com", s)).ToArray();
            foreach (var (name, status) in names)
            {
                await site.Post("/admin/formdo.aspx?formdo=item", ("OperateTable", "Sys_Email"), ("OperateTable_ID", ""), ("E_Name", name), ("E_Status", status));
            }
            // The status-0 address must still be listed, which shows it was saved rather than
            // dropped.
            Assert.Contains(names[2].Item1, await site.Text("/admin/email/emaillist.aspx"));
            var title = Site.Unique("letter");
            Assert.Contains("ReturnPage", await Upload(site, title, Encoding.UTF8.GetBytes(Message(title, "\r\nhello list"))));
            Assert.Contains(title, await site.Text("/admin/email/sendemaillist.aspx"));
            string[] Copies(int i)
            {
                // Each recipient's .eml files live in a folder under a mail directory beside the
                // site directory. A missing folder counts as zero copies.
                var box = Path.Combine(Site.Dir, "..", "mail", names[i].Item1);
                return Directory.Exists(box) ? Directory.GetFiles(box, "*.eml") : new string[0];
            }
            // Sending finishes later than the request, so this polls up to 50 × 200 ms (about 10
            // s) until the two active boxes together hold two files. On timeout the asserts still
            // run and fail.
            for (int i = 0; i < 50 && Copies(0).Length + Copies(1).Length < 2; i++) await Task.Delay(200);
            Assert.Contains(title, File.ReadAllText(Copies(0).Single()));
            Assert.Single(Copies(1));
            // Checked only after the wait, so the inactive address is shown to get nothing within
            // that window.
            Assert.Empty(Copies(2));
        }

        [Fact]
        public async Task SendWithoutFileAlerts()
        {
            var site = await Site.Admin();
            Assert.Contains("文件上载失败！", await Upload(site, Site.Unique("none"), null));
        }
    }
}
