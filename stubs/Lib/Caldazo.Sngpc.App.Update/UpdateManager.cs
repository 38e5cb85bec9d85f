// Stand-in for the maker's update client library (Caldazo.Sngpc.App.Update.UpdateManager, not
// served by any registry). Written from its caller in 005 (Program.VerifyUpdate): asks the update
// server named in UpdateConfig.xml for the last version of the application and compares it with
// the version of the running program.
using System;
using System.Net;
using System.Reflection;
using System.Windows.Forms;

namespace Caldazo.Sngpc.App.Update
{
    public class UpdateManager
    {
        /// <summary>
        /// True when the server holds a newer version than the running one: the user is told and
        /// the program must close to be updated. Any failure to reach the server means no update.
        /// </summary>
        public bool ProcessUpdate(string appNamespace, string infoKey)
        {
            var serverUrl = UpdateConfiguration.Instance.ServerUrl;
            if (string.IsNullOrEmpty(serverUrl))
                return false;

            var current = CurrentVersion;
            Version last;
            try
            {
                using (var client = new WebClient())
                {
                    client.QueryString["app"] = appNamespace;
                    client.QueryString["key"] = infoKey ?? string.Empty;
                    client.QueryString["version"] = current.ToString();
                    var answer = client.DownloadString(serverUrl);
                    if (!Version.TryParse(answer.Trim(), out last))
                        return false;
                }
            }
            catch (WebException)
            {
                return false;
            }

            if (last <= current)
                return false;

            MessageBox.Show(string.Format("Há uma nova versão do programa disponível ({0}); a versão instalada é a {1}.{2}O programa será fechado para a atualização.",
                                          last, current, Environment.NewLine),
                            "Atualização", MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }

        private static Version CurrentVersion
        {
            get
            {
                var assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                return assembly.GetName().Version;
            }
        }
    }
}
