/*
 * Exception type that can be built with no message, or with a message passed straight to
 * Exception.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Domain.Exceptions
{
    public class ValidationException : Exception
    {
        public ValidationException() : base()
        {

        }

        public ValidationException(string message)
            : base(message)
        {
        }
    }
}
