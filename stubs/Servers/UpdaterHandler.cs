// Stand-in for the maker's update web service (Caldazo.Sngpc.App.Update.Updater, SOAP 1.1):
// HaveApplicationNews(appNamespace, infoKey) answers whether its news folder holds a non-empty
// "<appNamespace>.txt" for that application.
using System;
using System.IO;
using System.Net;

namespace Stubs.Servers
{
    public class UpdaterHandler : IServiceHandler
    {
        public const string PATH = "/ws/Updater.asmx";

        public UpdaterHandler(string newsDir)
        {
            NewsDir = newsDir;
            Directory.CreateDirectory(NewsDir);
        }

        public string NewsDir { get; private set; }

        public bool Handles(string path)
        {
            return path.EndsWith(PATH, StringComparison.OrdinalIgnoreCase);
        }

        public void Handle(HttpListenerContext context)
        {
            var call = SoapCall.Read(context);
            if (call.Operation != "HaveApplicationNews")
            {
                call.Unknown(context);
                return;
            }

            var news = new FileInfo(Path.Combine(NewsDir, Path.GetFileName(call["appNamespace"]) + ".txt"));
            call.Answer(context, news.Exists && news.Length > 0 ? "true" : "false");
        }
    }
}
