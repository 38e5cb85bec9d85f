/*
 * Resolves user, application and Program Files locations to FileInfo or DirectoryInfo objects, and
 * offers file searches, reads and deletes plus database file details.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
    using System.IO;

    public interface IFileSystemService
    {
        string AppFileName { get; }
        FileInfo DatabaseFile { get; }
        bool HasDatabaseFile { get; }
        string[] SearchFileNames(string path);
        Stream OpenRead(string filename);
        void DeleteFile(string filename);
        /// <summary>
        /// Every create flag on these Get methods defaults to true, so pass false explicitly when
        /// no directory should be created.
        /// </summary>
        FileInfo GetUserFile(string relFileName, bool createDirIfNotExists = true);
        DirectoryInfo GetUserDir(string relPath = null, bool createIfNotExists = true);
        FileInfo GetAppFile(string relFileName, bool createDirIfNotExists = true);
        DirectoryInfo GetAppDir(string relPath = null, bool createIfNotExists = true);
        FileInfo GetProgramFilesFile(string relFileName, bool createDirIfNotExists = true);
    }
}
