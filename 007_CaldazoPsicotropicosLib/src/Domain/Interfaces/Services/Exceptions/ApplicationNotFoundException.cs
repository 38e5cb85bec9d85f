namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.Exceptions
{
    using System;

    /// <summary>
    /// Thrown by IExternalAppsService when the helper program to start is not where it should be.
    /// </summary>
    public class ApplicationNotFoundException : Exception
    {
        public ApplicationNotFoundException(string fileName)
            : base(string.Format("O aplicativo '{0}' não foi encontrado.", fileName))
        {
        }
    }
}
