/*
 * Common abstract base for import exceptions, so callers can catch them together.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Exceptions
{
    public abstract class SngpcImportException : Exception
    {
    }
}
