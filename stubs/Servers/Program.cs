// Stand-in for the outside servers that the programs call and that can't be had here: for now the
// agency's SNGPC web service (SngpcHandler) and web site (AnvisaSiteHandler). It listens on
// 127.0.0.1 at the port of its "Port" setting (App.config, default 8790); each service keeps its
// own settings there.
// Usage: mono Stubs.Servers.exe [port]   (stops on Ctrl+C)
using System;
using System.Configuration;
using System.IO;
using System.Threading;

namespace Stubs.Servers
{
    internal static class Program
    {
        private static int Main(string[] args)
        {
            var port = args.Length > 0 ? int.Parse(args[0]) : int.Parse(ConfigurationManager.AppSettings["Port"] ?? "8790");
            var filesDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["Sngpc.FilesDir"] ?? "sngpc-files");

            var users = SngpcHandler.ParseUsers(ConfigurationManager.AppSettings["Sngpc.Users"]);
            var sngpc = new SngpcHandler(users, filesDir);
            var site = new AnvisaSiteHandler(users, AnvisaSiteHandler.ParseEnterprises(ConfigurationManager.AppSettings["Site.Enterprises"]));
            using (new StandInServer(port, sngpc, site))
            {
                Console.WriteLine("Servidores substitutos em http://127.0.0.1:{0}/ (SNGPC: {1}). Ctrl+C encerra.", port, SngpcHandler.PATH);
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }

            return 0;
        }
    }
}
