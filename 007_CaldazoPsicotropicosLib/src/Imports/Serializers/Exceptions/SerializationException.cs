using System;

namespace Caldazo.Psicotropicos.Lib.Imports.Serializers.Exceptions
{
    /// <summary>
    /// Carries the full multi-field report text built during deserialization.
    /// </summary>
    public class SerializationException : Exception
    {
        public SerializationException(string message) : base(message)
        {
        }
    }
}
