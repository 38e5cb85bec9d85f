/*
 * Defines the inventory service exception hierarchy. InventoryServiceException is the base,
 * InventoryServiceValidationException marks validation failures, and the cancel exception is a
 * validation failure with a fixed message. Catching the base therefore also catches the other two.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Exceptions
{
    public class InventoryServiceException : Exception
    {
        public InventoryServiceException(string message) : base(message)
        {
        }
    }

    public class InventoryServiceValidationException : InventoryServiceException
    {
        public InventoryServiceValidationException(string message) : base(message)
        {
        }
    }

    /// <summary>
    /// Takes no arguments; the Portuguese cancellation text is fixed.
    /// </summary>
    public class ExportInventoryCanceledByUserException : InventoryServiceValidationException
    {
        public ExportInventoryCanceledByUserException() : base("Exportação de inventário cancelada pelo usuário.")
        {
        }
    }
}
