/*
 * Creates a uniquely named scratch directory through an injected file-system service when
 * constructed, exposes its full path, and deletes it with all its contents on Dispose or
 * finalization. File attributes are reset before the recursive delete so that read-only files do
 * not make it fail.
 */
using System;
using System.IO;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using IoC;
using IoC.Attributes;

namespace Caldazo.Psicotropicos.Lib.Utils
{
    public class TempDirectory : IDisposable
    {
        [Inject]
        IFileSystemService _fileSystemService;

        readonly String _fullPath;

        public TempDirectory()
        {
            // Fills the injected field, so it must run before the service is used below.
            I.Solve(this);
            var tempPath = BuildTempPath();
            var tempDirectory = _fileSystemService.GetUserDir(tempPath, true);
            _fullPath = tempDirectory.FullName;
        }

        public string FullPath {
            get { return _fullPath; }
        }

        static string BuildTempPath()
        {
            // Removing the dashes leaves 32 hex digits, giving each instance its own folder.
            var guid = Guid.NewGuid().ToString().Replace("-", "");
            return string.Format(".temp\\_temp_{0}", guid);
        }

        ~TempDirectory() {
            Dispose(false);
        }

        void SetAllFilesAttributes(DirectoryInfo dirInfo)
        {
            foreach (var subDirs in dirInfo.GetDirectories()) {
                SetAllFilesAttributes(subDirs);
            }
            foreach (var fileInfo in dirInfo.GetFiles()) {
                fileInfo.Attributes = FileAttributes.Normal;
            }
        }

        protected void Dispose(Boolean disposing)
        {
            // This check makes a repeated Dispose, or the finalizer running after Dispose, do
            // nothing once the folder is gone.
            if (Directory.Exists(_fullPath)) {
                SetAllFilesAttributes(new DirectoryInfo(_fullPath));
                Directory.Delete(_fullPath, true);
            }
        }

        public void Dispose() {
            Dispose(true);
        }
    }
}
