/*
 * Contract for importing data read from a Stream.
 */
using System.IO;

namespace Caldazo.Sngpc.App.Importers
{
    public interface IFileImporter
    {
        void Import(Stream stream);
    }
}
