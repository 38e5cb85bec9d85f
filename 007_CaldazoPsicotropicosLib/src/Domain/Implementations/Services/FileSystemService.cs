namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    using System;
    using System.Diagnostics;
    using System.IO;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
    using Caldazo.Psicotropicos.Lib.RegistryData;
    using IoC.Attributes;

    /// <summary>
    /// Implementation file system service. Uses dir information from operative system.
    /// </summary>
    /// <seealso cref="Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.IFileSystemService" />
    [DependencyForSetup(typeof(IFileSystemService), "caldazo.sngpc.release")]
    public partial class FileSystemService : IFileSystemService
    {
        /// <summary>
        /// <para>The database file name</para> 
        /// <para>Nome do arquivo de banco de dados</para>
        /// </summary>
        private const string _DATABASE_FILENAME = "PSICOTROPICOS2.fdb";

        /// <summary>
        /// <para>Application local dir</para>
        /// <para>Diretório local da aplicação</para>
        /// </summary>
        private const string _APP_LOCAL_DIR = @"Caldazo\Sngpc";

        /// <summary>
        /// <para>Gets the directory path in which the app is located.</para>
        /// <para>Obtém o caminho para o diretório iniciado da aplicação.</para>
        /// </summary>
        /// <value>
        /// <para>The directory where the application is located.</para>
        /// <para>O diretório onde a aplicação está localizada.</para>
        /// </value>
        private string AppDirBase
        {
            get
            {
                // Ends with a directory separator, so joining with RelativeTo gives a doubled
                // backslash, which Windows path handling accepts.
                return AppDomain.CurrentDomain.BaseDirectory;
            }
        }

        /// <summary>
        /// <para>Gets the directory path in which the user data.</para>
        /// <para>Obtém o diretório onde os dados do usuário ficam armazenados.</para>
        /// </summary>
        /// <value>
        /// <para>The directory path in which the user data.</para>
        /// <para>O diretório onde os dados da aplicação ficam armazenados.</para>
        /// </value>
        private string UserDirBase
        {
            get
            {
                // Resolves to the roaming ApplicationData folder plus Caldazo\Sngpc, so each
                // Windows user gets separate data.
                return RelativeTo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), _APP_LOCAL_DIR);
            }
        }

        /// <summary>
        /// Gets the application directory inside the program files folder.
        /// </summary>
        /// <value>
        /// The program files directory of the application.
        /// </value>
        public string ProgramFilesDirBase
        {
            get
            {
                // On a 32-bit process under 64-bit Windows this resolves to the x86 Program Files
                // folder.
                return RelativeTo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), _APP_LOCAL_DIR);
            }
        }

        /// <summary>
        /// Gets the file info for sngpc database file.
        /// </summary>
        /// <value>
        /// The database file.
        /// </value>
        /// <exception cref="System.InvalidOperationException"></exception>
        public FileInfo DatabaseFile
        {
            get
            {
                // Settings are loaded again on each read, so a changed DatabaseDir takes effect
                // without a restart.
                LocalSettings localSettings = LocalSettings.Load();
                if (!Directory.Exists(localSettings.DatabaseDir))
                {
                    // A missing folder throws here, while a missing file inside an existing folder
                    // still returns a FileInfo whose Exists is false; use HasDatabaseFile to test
                    // without throwing.
                    throw new InvalidOperationException(string.Format(@"Não foi encontrada a pasta '{0}'", localSettings.DatabaseDir));
                }

                return new FileInfo(RelativeTo(localSettings.DatabaseDir, _DATABASE_FILENAME));
            }
        }

        /// <summary>
        /// Gets a value indicating whether there is a database file.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance has database file; otherwise, <c>false</c>.
        /// </value>
        public bool HasDatabaseFile
        {
            get
            {
                LocalSettings localSettings = LocalSettings.Load();
                if (!Directory.Exists(localSettings.DatabaseDir))
                {
                    return false;
                }

                return File.Exists(RelativeTo(localSettings.DatabaseDir, _DATABASE_FILENAME));
            }
        }

        /// <summary>
        /// Gets a file info that refers to some user file. This means, a file in the directory dedicated to application data.
        /// </summary>
        /// <param name="relFileName">Relative filename. This means, the filename with a prepended directory.</param>
        /// <param name="createDirIfNotExists">if set to <c>true</c> will create the file directory if not exists when this method be called.</param>
        /// <returns>The file info</returns>
        public FileInfo GetUserFile(string relFileName, bool createDirIfNotExists = true)
        {
            FileInfo fileInfo = new FileInfo(RelativeTo(this.UserDirBase, relFileName));
            // Only the parent directory is created, never the file itself.
            if (createDirIfNotExists && fileInfo.Directory != null && !fileInfo.Directory.Exists)
            {
                fileInfo.Directory.Create();
            }

            // Refresh updates Exists and the other cached attributes after the directory may have
            // been created.
            fileInfo.Refresh();

            return fileInfo;
        }

        /// <summary>
        /// Gets a directory info that refers to some user directory. This means, a directory dedicated to application data.
        /// </summary>
        /// <param name="relPath">A relative path. This means, the path prepended by the IOC director of user's application data.</param>
        /// <param name="createIfNotExists">if set to <c>true</c> will create if not exists.</param>
        /// <returns>The directory info.</returns>
        public DirectoryInfo GetUserDir(string relPath = null, bool createIfNotExists = true)
        {
            // A null relPath yields the base folder with a trailing backslash.
            DirectoryInfo dirInfo = new DirectoryInfo(RelativeTo(this.UserDirBase, relPath));
            // The non-short-circuit & evaluates both operands, and Exists is already cached, so
            // the outcome matches &&.
            if (!dirInfo.Exists & createIfNotExists)
            {
                dirInfo.Create();
            }

            // Refresh makes Exists report true after Create.
            dirInfo.Refresh();

            return dirInfo;
        }

        /// <summary>
        /// Gets a file info that refers to some app file. This means, a file in the directory dedicated to application.
        /// </summary>
        /// <param name="relFileName">Relative filename. This means, the filename with a prepended directory.</param>
        /// <param name="createDirIfNotExists">if set to <c>true</c> will create the file directory if not exists when this method be called.</param>
        /// <returns>The file info</returns>
        public FileInfo GetAppFile(string relFileName, bool createDirIfNotExists = true)
        {
            FileInfo fileInfo = new FileInfo(RelativeTo(this.AppDirBase, relFileName));
            if (createDirIfNotExists && fileInfo.Directory != null && !fileInfo.Directory.Exists)
            {
                fileInfo.Directory.Create();
            }

            fileInfo.Refresh();

            return fileInfo;
        }

        /// <summary>
        /// Gets a directory info that refers to some app directory. This means, a directory dedicated to application.
        /// </summary>
        /// <param name="relPath">A relative path. This means, the path prepended by the IOC director of user's application.</param>
        /// <param name="createIfNotExists">if set to <c>true</c> will create if not exists.</param>
        /// <returns>The directory info.</returns>
        public DirectoryInfo GetAppDir(string relPath = null, bool createIfNotExists = true)
        {
            DirectoryInfo dirInfo = new DirectoryInfo(RelativeTo(this.AppDirBase, relPath));
            // Creating folders under the program's own directory can fail with an access error
            // when the program is installed under Program Files.
            if (!dirInfo.Exists & createIfNotExists)
            {
                dirInfo.Create();
            }

            dirInfo.Refresh();

            return dirInfo;
        }

        /// <summary>
        /// Gets a file info that refers to some app file. This means, a file in the directory dedicated to application.
        /// </summary>
        /// <param name="relFileName">Relative filename. This means, the filename with a prepended directory.</param>
        /// <param name="createDirIfNotExists">if set to <c>true</c> will create the file directory if not exists when this method be called.</param>
        /// <returns>The file info</returns>
        public FileInfo GetProgramFilesFile(string relFileName, bool createDirIfNotExists = true)
        {
            FileInfo fileInfo = new FileInfo(RelativeTo(this.ProgramFilesDirBase, relFileName));
            // Creating folders under Program Files normally needs administrator rights, so
            // creation can throw for ordinary users.
            if (createDirIfNotExists && fileInfo.Directory != null && !fileInfo.Directory.Exists)
            {
                fileInfo.Directory.Create();
            }

            fileInfo.Refresh();

            return fileInfo;
        }

        /// <summary>
        /// Gets the main module filename.
        /// </summary>
        /// <value>
        /// The main module filename.
        /// </value>
        public string AppFileName
        {
            get
            {
                // Returns the host executable path, which can differ from AppDirBase when the
                // library is loaded by another process.
                return Process.GetCurrentProcess().MainModule.FileName;
            }
        }

        /// <summary>
        /// Relatives the specified base directory with prepended directory.
        /// </summary>
        /// <param name="baseDirectory">The base directory.</param>
        /// <param name="rel">The prepended directory.</param>
        /// <returns>The directory path.</returns>
        private static string RelativeTo(string baseDirectory, string rel)
        {
            // Both parts are joined with exactly one directory separator and never normalised, so a
            // rooted or leading-separator rel does not replace the base as Path.Combine would. The
            // backslashes of rel become the system's separator, so the paths also work off Windows.
            return string.Join(Path.DirectorySeparatorChar.ToString(), new[] { baseDirectory, (rel ?? string.Empty).Replace('\\', Path.DirectorySeparatorChar) });
        }
    }
}
