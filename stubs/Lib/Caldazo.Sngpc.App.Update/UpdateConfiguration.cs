// Stand-in for the maker's update client library (Caldazo.Sngpc.App.Update.UpdateConfiguration,
// not served by any registry). Written from its callers in 005 (Program.VerifyUpdate,
// AppNewsManager): the update client's settings, read from UpdateConfig.xml beside the program.
using System;
using System.IO;
using System.Xml;

namespace Caldazo.Sngpc.App.Update
{
    public class UpdateConfiguration
    {
        private const string CONFIG_FILENAME = "UpdateConfig.xml";

        private static readonly UpdateConfiguration _instance = new UpdateConfiguration();

        private UpdateConfiguration()
        {
        }

        public static UpdateConfiguration Instance
        {
            get { return _instance; }
        }

        private string ConfigFileName
        {
            get { return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, CONFIG_FILENAME); }
        }

        public bool ConfigFileExist()
        {
            return File.Exists(ConfigFileName);
        }

        /// <summary>
        /// The key that identifies this installation to the update server (empty when not set).
        /// </summary>
        public string InfoKey
        {
            get { return ReadValue("InfoKey"); }
        }

        /// <summary>
        /// Address of the update server.
        /// </summary>
        public string ServerUrl
        {
            get { return ReadValue("ServerUrl"); }
        }

        private string ReadValue(string name)
        {
            if (!ConfigFileExist())
                return string.Empty;

            var document = new XmlDocument();
            document.Load(ConfigFileName);
            var node = document.DocumentElement == null ? null : document.DocumentElement.SelectSingleNode(name);
            return node == null ? string.Empty : node.InnerText.Trim();
        }
    }
}
