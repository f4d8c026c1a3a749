/*
 * Sends mail over SMTP with explicit credentials. The constructor binds a client to a host, port
 * and login, and the CreateMailMessage overloads build messages whose sender is that login.
 * AddAttachment adds a file carrying its file-system dates, and SendMail sends synchronously.
 */
using System;
using System.Net.Mail;
using System.Net;
using System.Security;
using System.Security.Permissions;
using ZalvaRa.DomainLogic.Logging;

namespace ZalvaRa.DomainLogic.Mailing
{
    public class MailSender
    {

        SmtpClient _smtp;
        NetworkCredential _nc;
        /// <summary>
        /// Declarative code-access demand for SMTP permission when an instance is constructed.
        /// </summary>
        [SmtpPermission(SecurityAction.Demand)]
        public MailSender(String smtpHost, int smtpPort, String from, String password)
        {
            _smtp = new SmtpClient(smtpHost, smtpPort);
            _smtp.UseDefaultCredentials = false;
            // The timeout is in milliseconds, so 1,000,000 allows about 16.7 minutes per send.
            _smtp.Timeout = 1000000;
            _nc = new NetworkCredential();
            _nc.UserName = from;
            _nc.Password = password;
            _smtp.Credentials = _nc;
        }

        public MailMessage CreateMailMessage(String email, String subject, String body)
        {
            // These checks only log; an empty address still reaches MailAddress below, which
            // throws for null or empty input.
            if (String.IsNullOrEmpty(_nc.UserName))
                Logger.Error("Empty sender e-mail passed");
            if (String.IsNullOrEmpty(email))
                Logger.Error("Empty subscriber e-mail passed");
            // The login serves as both the sender address and the display name, so it must be a
            // valid e-mail address.
            MailAddress sender = new MailAddress(_nc.UserName, _nc.UserName);
            MailAddress recipient = new MailAddress(email, email);
            MailMessage message = new MailMessage( sender, recipient );
            message.Subject = subject;
            message.Body = body;
            return message;
        }
        public MailMessage CreateMailMessage(String to, String cc, String subject, String body)
        {
            MailAddress sender = new MailAddress(_nc.UserName, _nc.UserName);
            // There are no logging checks here; a null or malformed to or cc value throws from
            // MailAddress.
            MailAddress recipientTo = new MailAddress(to);
            MailAddress recipientCC = new MailAddress(cc);
            MailMessage message = new MailMessage(sender, recipientTo);
            message.CC.Add(recipientCC);
            message.Subject = subject;
            message.Body = body;
            return message;
        }
        public void AddAttachment(ref MailMessage message, String filePath)
        {
            Attachment attachment = new Attachment(filePath);
            System.Net.Mime.ContentDisposition cd = attachment.ContentDisposition;
            // Copies the file's creation, last-write and last-access times into the attachment's
            // Content-Disposition header.
            cd.CreationDate = System.IO.File.GetCreationTime(filePath);
            cd.ModificationDate = System.IO.File.GetLastWriteTime(filePath);
            cd.ReadDate = System.IO.File.GetLastAccessTime(filePath);
            message.Attachments.Add(attachment);
        }

        public void SendMail(MailMessage message)
        {
            _smtp.Send(message);
        }
    }
}
