/*
 * Mail notification whose Send passes the Subject and Body properties to Maintenance.SendMail,
 * while the recipient given to the constructor is only parsed into a MailAddress.
 */
using System;
using Caldazo.Psicotropicos.Lib.Maintenance;
using System.Net.Mail;

namespace Caldazo.Psicotropicos.Lib.Notification
{
    public class EmailNotification : INotification
    {
        private const string DEFAULT_MAIL_FROM = "noreply@notify.example";
        private const string SMTP_HOST = "smtp.hosting.example";
        private const int SMTP_PORT = 25;

        #region Members
        private string mstrBody;
        private string mstrSubject;
        private string mstrEmailTo;
        #endregion

        #region Properties
        public string Body
        {
            get { return mstrBody; }
            set { mstrBody = value; }
        }

        public string Subject
        {
            get { return mstrSubject; }
            set { mstrSubject = value; }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// The address is stored unchecked, so a null or badly formed value surfaces only when Send
        /// builds a MailAddress from it.
        /// </summary>
        public EmailNotification(string emailTo)
        {
            mstrEmailTo = emailTo;
        }
        #endregion

        #region Methods
        public void Send()
        {
            var mobjMailFrom = new MailAddress("info@mail.example");
            var mobjMailTo = new MailAddress(mstrEmailTo);
            try
            {
                // Subject and Body are passed exactly as set, so either one is null if it was
                // never assigned.
                var maintenance = new Maintenance.Maintenance();
                // Any failure is passed on to the caller, so it can tell whether the mail went out.
                maintenance.SendMail(mstrSubject, mstrBody);
            }
            catch (Exception e)
            {
                e.ToString();
                // A bare throw keeps the original stack trace.
                throw;
            }
        }
        #endregion
    }
}
