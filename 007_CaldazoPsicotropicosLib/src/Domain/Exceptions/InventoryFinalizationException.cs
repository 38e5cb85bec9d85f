/*
 * Exception type whose only constructor requires a message and hands it to Exception.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Domain.Exceptions
{
    public class InventoryFinalizationException : Exception
    {
        public InventoryFinalizationException(string message) : base(message)
        {
        }
    }
}
