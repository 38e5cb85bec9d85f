namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Exceptions
{
    /// <summary>
    /// The user cancelling the import is a validation outcome, like the export cancel.
    /// </summary>
    public class ImportInventoryCanceledByUserException : InventoryServiceValidationException
    {
        public ImportInventoryCanceledByUserException() : base("Importação de inventário cancelada pelo usuário.")
        {
        }
    }
}
