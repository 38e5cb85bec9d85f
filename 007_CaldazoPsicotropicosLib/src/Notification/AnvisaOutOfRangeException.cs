/*
 * Exception that carries a fixed Portuguese unavailability message around the real cause;
 * XmlNotification.Send throws it when the service call fails.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Notification
{
    public class AnvisaOutOfRangeException : Exception
    {
        public const string MESSAGE = "A ANVISA está indisponível neste momento. Por favor, tente novamente mais tarde.";

        public AnvisaOutOfRangeException(Exception innerException)
            : base(AnvisaOutOfRangeException.MESSAGE, innerException)
        { }

    }
}
