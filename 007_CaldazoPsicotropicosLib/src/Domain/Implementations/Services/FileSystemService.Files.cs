namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    using System.IO;

    public partial class FileSystemService
    {
        /// <summary>
        /// Searches the files that match a path ending in a search pattern (e.g. "dir\*.ibk").
        /// A missing directory gives no files.
        /// </summary>
        /// <param name="path">The directory followed by the search pattern.</param>
        /// <returns>The full names of the files found.</returns>
        public string[] SearchFileNames(string path)
        {
            string directory = Path.GetDirectoryName(path);
            string pattern = Path.GetFileName(path);

            if (string.IsNullOrEmpty(directory) || !Directory.Exists(directory))
            {
                return new string[0];
            }

            return Directory.GetFiles(directory, pattern);
        }

        public Stream OpenRead(string filename)
        {
            return File.OpenRead(filename);
        }

        public void DeleteFile(string filename)
        {
            File.Delete(filename);
        }
    }
}
