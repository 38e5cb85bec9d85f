/*
 * Thrown by ImportService.ImportStream when the given streams yield no import lines.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Exceptions
{
    public class NoLinesToImportException : SngpcImportException
    {
    }
}
