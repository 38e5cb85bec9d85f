using System;

namespace Caldazo.Sngpc.App
{
    /// <summary>
    /// Thrown when another running copy already holds the instance mutex.
    /// </summary>
    public class OneProgramInstanceException : Exception
    {
        public OneProgramInstanceException()
        {
        }
    }
}
