// Stand-in for the maker's cloud server, to which the program (SngpcCloudService) posts the
// drugstore's server data (state and access profiles) at POST {base}/servers/{customer}. It keeps
// the last data of each customer in a folder and answers whether it took them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Web.Script.Serialization;

namespace Stubs.Servers
{
    public class CloudHandler : IServiceHandler
    {
        public const string PATH = "/cloud/servers/";

        private readonly string _dataDir;
        private readonly object _dataLock = new object();

        public CloudHandler(string dataDir)
        {
            _dataDir = dataDir;
            Directory.CreateDirectory(_dataDir);
        }

        public bool Handles(string path)
        {
            return path.StartsWith(PATH, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Takes the data of an on-line server (Status 1) with its list of access profiles; anything
        /// else is refused with the reason.
        /// </summary>
        public void Handle(HttpListenerContext context)
        {
            var customer = context.Request.Url.AbsolutePath.Substring(PATH.Length).Trim('/');
            string body;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                body = reader.ReadToEnd();

            IDictionary<string, object> data;
            try
            {
                data = new JavaScriptSerializer().Deserialize<Dictionary<string, object>>(body);
            }
            catch (ArgumentException e)
            {
                StandInServer.Write(context.Response, 400, "application/json", "{\"Success\":false,\"Message\":\"JSON inválido: " + e.Message.Replace("\"", "'") + "\"}");
                return;
            }

            object status, profiles;
            if (context.Request.HttpMethod != "POST" || customer.Length == 0 || data == null ||
                !data.TryGetValue("Status", out status) || Convert.ToInt32(status) != 1 ||
                !data.TryGetValue("AccessProfiles", out profiles) || !(profiles is ICollection))
            {
                StandInServer.Write(context.Response, 400, "application/json", "{\"Success\":false,\"Message\":\"Dados do servidor incompletos.\"}");
                return;
            }

            lock (_dataLock)
                File.WriteAllText(Path.Combine(_dataDir, customer + ".json"), body, Encoding.UTF8);

            StandInServer.Write(context.Response, 200, "application/json",
                string.Format("{{\"Success\":true,\"AccessProfiles\":{0}}}", ((ICollection)profiles).Count));
        }
    }
}
