/*
 * A parameterless exception type that carries no message or data of its own.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Domain.Exceptions
{
    public class InventoryAlreadyFinalizedException : Exception
    {
        public InventoryAlreadyFinalizedException()
        {

        }
    }
}
