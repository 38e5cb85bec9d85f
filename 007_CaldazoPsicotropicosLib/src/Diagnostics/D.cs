/*
 * Declares an Assert extension on bool and a static Fail method, each taking a message and an
 * optional detail message.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Diagnostics
{
    public static class D
    {
        public static void Assert(this bool condition, String message, String detailMessage = null)
        {
        }

        public static void Fail(String message, String detailMessage = null)
        {
        }
    }
}
