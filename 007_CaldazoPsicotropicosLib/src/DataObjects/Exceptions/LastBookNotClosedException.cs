/*
 * Exception with no message or data; its type alone signals the condition.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.DataObjects.Exceptions {

    public class LastBookNotClosedException : Exception {
        public LastBookNotClosedException() {}
    }
}
