// Stand-in for the outside servers that the programs call and that can't be had here: the
// agency's SNGPC web service (SngpcHandler) and web site (AnvisaSiteHandler), the maker's
// maintenance mail (MaintenanceHandler), update news (UpdaterHandler), cloud server
// (CloudHandler), product base (ProductsHandler) and support calls (CallServiceHandler). It
// listens on 127.0.0.1 at the port of its "Port" setting (App.config, default 8790); each service
// keeps its own settings there.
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
            var site = new AnvisaSiteHandler(users, AnvisaSiteHandler.ParseEnterprises(ConfigurationManager.AppSettings["Site.Enterprises"]), filesDir);
            var maintenance = new MaintenanceHandler(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["Maintenance.MailDir"] ?? "maintenance-mail"));
            var updater = new UpdaterHandler(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["Updater.NewsDir"] ?? "updater-news"));
            var cloud = new CloudHandler(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["Cloud.DataDir"] ?? "cloud-data"));
            var products = new ProductsHandler(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["Products.Dir"] ?? "maker-products"));
            var calls = new CallServiceHandler(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, ConfigurationManager.AppSettings["CallService.Dir"] ?? "maker-calls"));
            using (new StandInServer(port, sngpc, site, maintenance, updater, cloud, products, calls))
            {
                Console.WriteLine("Servidores substitutos em http://127.0.0.1:{0}/ (SNGPC: {1}, nuvem: {2}). Ctrl+C encerra.", port, SngpcHandler.PATH, CloudHandler.PATH);
                var stop = new ManualResetEvent(false);
                Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
                stop.WaitOne();
            }

            return 0;
        }
    }
}
