// Stand-in for Caldazo.CommandLine.Lib.Exceptions.OperationClException (the maker's command-line
// library, not served by any registry). Written from its caller: 009 Program.
using System;

namespace Caldazo.CommandLine.Lib.Exceptions
{
    /// <summary>
    /// Thrown for a command line that names no known operation or option.
    /// </summary>
    public class OperationClException : Exception
    {
        public OperationClException(string message) : base(message)
        {
        }
    }
}
