/*
 * Declares an exception type for this namespace that carries no message and no inner exception.
 */
using System;

namespace TalnoZa.IntelliText
{
    public class IntelliTextException : Exception
    {
        public IntelliTextException()
        { 
        }
    }
}
