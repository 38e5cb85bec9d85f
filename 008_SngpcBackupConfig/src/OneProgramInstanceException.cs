/*
 * Thrown when the named instance mutex cannot be taken. It carries no message.
 */
using System;

namespace Sngpc.Backup.Config
{
    public class OneProgramInstanceException : Exception
    {
        public OneProgramInstanceException()
        {
        }
    }
}
