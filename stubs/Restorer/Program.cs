// Stand-in for the maker's backup restorer program (not in the repository), which the main program
// runs through IExternalAppsService.StartBackupRestorerApp(file) when a restore is pending.
// Usage: Sngpc.Backup.Restorer.exe <backup.ibk>
// It puts the database held in the backup (a zip whose entry is the .fdb file) in place of the one
// in the DatabaseDir named by local.settings beside this program. Exit code 0 when restored.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml;

namespace Sngpc.Backup.Restorer
{
    internal static class Program
    {
        private const string DatabaseFilename = "PSICOTROPICOS2.fdb";

        private static int Main(string[] args)
        {
            try
            {
                if (args.Length != 1)
                    throw new ArgumentException("Uso: Sngpc.Backup.Restorer.exe <arquivo de backup>");

                string databaseDir = ReadDatabaseDir();
                if (!Directory.Exists(databaseDir))
                    throw new InvalidOperationException("Não foi encontrada a pasta '" + databaseDir + "'.");

                using (var archive = ZipFile.OpenRead(args[0]))
                {
                    // The entry may carry a folder in its name; only its file name counts.
                    var entry = archive.Entries.FirstOrDefault(x => string.Equals(EntryFilename(x), DatabaseFilename, StringComparison.OrdinalIgnoreCase));
                    if (entry == null)
                        throw new InvalidOperationException("O arquivo '" + args[0] + "' não contém o banco de dados.");

                    // Extracted beside the target first, so a broken backup leaves the database as it was.
                    string target = Path.Combine(databaseDir, DatabaseFilename);
                    string temporary = target + ".restore";
                    entry.ExtractToFile(temporary, true);
                    if (File.Exists(target))
                        File.Delete(target);
                    File.Move(temporary, target);
                    Console.WriteLine("Backup '" + args[0] + "' restaurado em '" + target + "'.");
                }
                return 0;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("ERRO: " + ex.Message);
                return 1;
            }
        }

        private static string EntryFilename(ZipArchiveEntry entry)
        {
            return entry.FullName.Split('/', '\\').Last();
        }

        private static string ReadDatabaseDir()
        {
            string settings = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "local.settings");
            if (!File.Exists(settings))
                throw new InvalidOperationException("Não foi encontrado o arquivo '" + settings + "'.");
            var document = new XmlDocument();
            document.Load(settings);
            var node = document.SelectSingleNode("/local.settings/DatabaseDir");
            if (node == null || string.IsNullOrEmpty(node.InnerText))
                throw new InvalidOperationException("A pasta do banco de dados não está configurada.");
            return node.InnerText;
        }
    }
}
