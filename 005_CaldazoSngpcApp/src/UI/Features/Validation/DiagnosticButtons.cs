/*
 * Power-of-two flags combine by bitwise OR: OK | Cancel equals 3.
 */
using System;

namespace Caldazo.Sngpc.App.UI.Features.Validation
{
    [Flags]
    public enum DiagnosticButtons
    {
        OK = 1,
        Cancel = 2,
        Ignore = 4,
        Close = 8
    }
}
