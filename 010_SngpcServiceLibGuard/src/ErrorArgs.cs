/*
 * Event arguments that carry one error message string, fixed when constructed.
 */
using System;

namespace Sngpc.Service.Lib.Guard
{
    public class ErrorArgs : EventArgs
    {
        public string ErrorMessage { get; }

        public ErrorArgs(string errorMessage)
        {
            ErrorMessage = errorMessage;
        }
    }
}
