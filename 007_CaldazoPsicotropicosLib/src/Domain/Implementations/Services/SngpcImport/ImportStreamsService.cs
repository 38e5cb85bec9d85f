using System.Collections.Generic;
using System.IO;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;
using Caldazo.Psicotropicos.Lib.RegistryData;
using IoC;
using IoC.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport
{
    /// <summary>
    /// Registered under this name as the implementation of IImportStreamsService; the injected
    /// fields are filled in by the constructor.
    /// </summary>
    [DependencyForSetup(typeof (IImportStreamsService), "caldazo.sngpc.release")]
    public class ImportStreamsService : IImportStreamsService
    {
        [Inject]
        private IFileSystemService _fileSystemService;

        private string[] _pendingFilenames = new string[0];

        public ImportStreamsService()
        {
            // Fills the [Inject] fields; until this runs _fileSystemService is null.
            I.Solve(this);
        }

        public bool HavePendingStreams()
        {
            return GetFilenamesToImport().Any();
        }

        public IEnumerable<Stream> GetPendingStreams()
        {
            // ToArray opens every file right away, so the caller owns all returned streams at once
            // and must dispose them.
            _pendingFilenames = GetFilenamesToImport();
            return _pendingFilenames.Select(x => _fileSystemService.OpenRead(x)).ToArray();
        }

        public void Cleanup()
        {
            // Deletes only the files opened by the last GetPendingStreams, so a file that arrives
            // afterwards is kept for the next import.
            foreach (string filename in _pendingFilenames)
            {
                _fileSystemService.DeleteFile(filename);
            }
            _pendingFilenames = new string[0];
        }

        private string[] GetFilenamesToImport()
        {
            var importPath = GetImportPath();
            return _fileSystemService.SearchFileNames(importPath);
        }

        private static string GetImportPath()
        {
            // The search pattern only matches files with the .ibk extension in the import folder.
            return Path.Combine(AppRegistry.Instance.ImportDir, "*.ibk");
        }
    }
}
