// Stand-in for the maker's maintenance web service (Caldazo.Psicotropicos.Lib.Maintenance.Maintenance,
// SOAP 1.1): SendMail(subject, body) keeps each mail it is sent as a file in its folder.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;

namespace Stubs.Servers
{
    public class MaintenanceHandler : IServiceHandler
    {
        public const string PATH = "/ws/Maintenance.asmx";

        private static int _count;

        public MaintenanceHandler(string mailDir)
        {
            MailDir = mailDir;
            Directory.CreateDirectory(MailDir);
        }

        /// <summary>
        /// One file per mail received: the subject on the first line, then a blank line and the body.
        /// </summary>
        public string MailDir { get; private set; }

        public bool Handles(string path)
        {
            return path.EndsWith(PATH, StringComparison.OrdinalIgnoreCase);
        }

        public void Handle(HttpListenerContext context)
        {
            var call = SoapCall.Read(context);
            if (call.Operation != "SendMail")
            {
                call.Unknown(context);
                return;
            }

            var name = string.Format("{0}-{1}.txt", DateTime.Now.ToString("yyyyMMddHHmmssfff", CultureInfo.InvariantCulture), Interlocked.Increment(ref _count));
            File.WriteAllText(Path.Combine(MailDir, name), "Subject: " + call["subject"] + "\r\n\r\n" + call["body"]);
            call.Answer(context, null);
        }
    }
}
