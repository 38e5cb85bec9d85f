/*
 * Formats a decimal with exactly six decimal places, rounding or padding with zeros, for example
 * 1.5 to "1.500000" using the current culture's separator.
 */
namespace Caldazo.Psicotropicos.Lib.Extensions
{
    public static class DecimalExtensions
    {
        public static string ToChemistryCountFormat(this decimal n)
        {
            return n.ToString("0.000000");
        }
    }
}
