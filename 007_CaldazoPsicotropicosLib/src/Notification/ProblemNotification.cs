/*
 * Customer problem report: the constructor captures name, email, description and file name, and
 * Send builds a mail to the support address and delivers it over SMTP with fixed credentials.
 */
using System;
using System.Net.Mail;

namespace Caldazo.Psicotropicos.Lib.Notification
{
    public class ProblemNotification : INotification
    {

        #region Constructors
        /// <summary>
        /// All four arguments are required; only null is rejected with ArgumentNullException, and
        /// empty strings pass.
        /// </summary>
        public ProblemNotification(string name, string email, string description, string fileName)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));
            if (email == null)
                throw new ArgumentNullException(nameof(email));
            if (description == null)
                throw new ArgumentNullException(nameof(description));
            if (fileName == null)
                throw new ArgumentNullException(nameof(fileName));

            this.mstrName = name;
            this.mstrEmail = email;
            this.mstrDescription = description;
            this.mstrFileName = fileName;
        }
        #endregion

        #region Methods
        public void Send()
        {
            var mobjMailFrom = new MailAddress("info@mail.example");
            var mobjMailTo = new MailAddress("support@mail.example");
            try
            {
                var mobjMailMessage = new MailMessage(mobjMailFrom, mobjMailTo);
                // Example: the name "Loja 1" gives the subject "Problema do cliente 'Loja 1'"; the
                // body repeats that line, then the email and the description, separated by blank
                // lines.
                mobjMailMessage.Subject = string.Format("Problema do cliente '{0}'", this.mstrName);
                mobjMailMessage.Body = string.Format("Problema do cliente '{0}'\n\nEmail:{1}\n\nDescrição:\n{2}", this.mstrName, this.mstrEmail, this.mstrDescription);

                // Only the host is given, so the client uses its default SMTP port.
                var mobjSmtpClient = new SmtpClient("smtp.mail.example");

                // Default credentials are turned off so that the server sees the explicit
                // NetworkCredential set below.
                mobjSmtpClient.UseDefaultCredentials = false;
                var mobjCredentials = new System.Net.NetworkCredential("info@mail.example", "<SMTP_PASSWORD>");
                mobjSmtpClient.Credentials = mobjCredentials;

                // Send failures are passed on to the caller.
                mobjSmtpClient.Send(mobjMailMessage);
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion

        #region Members
        string mstrName;
        string mstrEmail;
        string mstrDescription;
        string mstrFileName;
        #endregion
    }
}
