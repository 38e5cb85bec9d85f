/*
 * Declared in namespace System so SolveIoC is available as an extension wherever System is
 * imported; it solves non-recursively.
 */
using System;

namespace System
{
    public static class IoCHelper
    {
        public static void SolveIoC(this Object o)
        {
            IoC.I.Solve(o);
        }
    }
}
