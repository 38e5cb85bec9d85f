namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    using System;

    /// <summary>
    /// Represents anvisa service exception.
    /// </summary>
    public class AnvisaServiceException : Exception
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AnvisaServiceException" /> class.
        /// </summary>
        /// <param name="message">The message.</param>
        public AnvisaServiceException(string message)
            : base(message)
        {
        }
    }
}
