/*
 * Runs when the file system service reports no database file. It looks for the database file in
 * the application folder and in three Program Files folders, in that order. It stores the
 * directory of the first match in the local settings. If saving the settings throws, the step asks
 * for a restart with admin rights.
 */
using System;
using System.IO;
using System.Linq;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.RegistryData;

namespace Caldazo.Sngpc.App.Updates.Updates
{
    [ModuleUpdate(0)]
    public class DatabaseLocationUpdate : ModuleUpdate
    {
        private const string _DATABASE_FILENAME = "PSICOTROPICOS2.fdb";

        [Inject]
        private IExternalAppsService _externalAppsService;
        [Inject]
        private IFileSystemService _fileSystemService;
        [Inject]
        private IUiThreadService _uiThread;
        /// <summary>
        /// Set only when Save throws, and read by both NeedsRestart and RestartAsAdmin, so one
        /// failure asks for a restart and for elevation together.
        /// </summary>
        private bool _needsRestartAsAdmin;

        public DatabaseLocationUpdate()
        {
            IoC.I.Solve(this);
        }

        public override bool MustUpdate()
        {
            return !_fileSystemService.HasDatabaseFile;
        }

        public override bool DoUpdate()
        {
            // Each path is joined with backslashes, for example ProgramFiles +
            // Caldazo\Sngpc\PSICOTROPICOS2.fdb.
            string oldFilename_1 = string.Join(@"\", new[] { AppDomain.CurrentDomain.BaseDirectory, _DATABASE_FILENAME });
            string oldFilename_2 = string.Join(@"\", new[] { Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Caldazo", "Sngpc", _DATABASE_FILENAME });
            string oldFilename_3 = string.Join(@"\", new[] { Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Caldazo", "Psicotrópicos SNGPC", _DATABASE_FILENAME });
            string oldFilename_4 = string.Join(@"\", new[] { Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Caldazo", "Psicotropicos SNGPC", _DATABASE_FILENAME });

            // Candidates are checked in array order, so a copy beside the executable wins over any
            // copy in Program Files.
            string existingFile = new[] { oldFilename_1, oldFilename_2, oldFilename_3, oldFilename_4 }.FirstOrDefault(File.Exists);

            if (existingFile != null)
            {
                FileInfo fileInfo = new FileInfo(existingFile);
                LocalSettings settings = LocalSettings.Load();
                settings.DatabaseDir = fileInfo.Directory.FullName;

                try
                {
                    settings.Save();
                }
                catch (Exception)
                {
                    // The exception is swallowed; the flag alone makes the updater stop and
                    // restart elevated.
                    _needsRestartAsAdmin = true;
                }
            }

            // The result comes from asking the file system service again, not from whether a
            // candidate file was found.
            return _fileSystemService.HasDatabaseFile;
        }

        public override bool NeedsRestart()
        {
            return _needsRestartAsAdmin;
        }

        public override bool RestartAsAdmin()
        {
            return _needsRestartAsAdmin;
        }
    }
}
