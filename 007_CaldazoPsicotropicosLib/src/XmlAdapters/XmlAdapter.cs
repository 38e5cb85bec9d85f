/*
 * Provides the base for adapters that write part of a message to an XmlWriter, plus static helpers
 * that format decimals with the invariant culture and strip characters from identifiers before
 * they are written.
 */
using System.Text;
using System.Xml;
using System.Globalization;
using System.Text.RegularExpressions;

namespace Caldazo.Psicotropicos.Lib.XmlAdapters
{
    public abstract class XmlAdapter
    {
        public abstract void WriteXml(XmlWriter xmlWriter);

        public static string FormatDecimal(decimal input)
        {
            // GetCultureInfo("") returns the invariant culture, so the decimal point is always "."
            // and no group separators appear. "0.0###" keeps one to four decimals: 12 gives "12.0"
            // and 3.14159 gives "3.1416".
            CultureInfo ci = CultureInfo.GetCultureInfo("");

            return input.ToString("0.0###", ci.NumberFormat);
        }
        /// <summary>
        /// Retorna a string formatada como está na especificação do xml.
        /// </summary>
        public static string FormatDecimal(decimal input, string format)
        {
            // Uses the same invariant culture as above, with the caller's format string in place
            // of "0.0###".
            CultureInfo ci = CultureInfo.GetCultureInfo("");

            return input.ToString(format, ci.NumberFormat);
        }

        /// <summary>
        /// Keeps letters and digits in their order and drops everything else, spaces included, so
        /// "AB-12 3" becomes "AB123"; null input throws.
        /// </summary>
        public static string RemoveSymbols(string input)
        {
            StringBuilder strbuilder = new StringBuilder();
            foreach (char c in input)
            {
                if (char.IsNumber(c) || char.IsLetter(c))
                {
                    strbuilder.Append(c);
                }
            }

            return strbuilder.ToString();
        }

        /// <summary>
        /// Like RemoveSymbols but keeps only letters, so "AB-12" becomes "AB".
        /// </summary>
        public static string TrimToLetters(string input)
        {
            StringBuilder strbuilder = new StringBuilder();
            foreach (char c in input)
            {
                if (char.IsLetter(c))
                {
                    strbuilder.Append(c);
                }
            }

            return strbuilder.ToString();
        }

        protected bool IsRegistroMs(string registroMs)
        {
            // The pattern is not anchored, so any string containing a 1 followed by twelve digits
            // matches, such as "X1234567890123Y"; a null argument throws ArgumentNullException.
            Regex regex = new Regex("[1]{1}[0-9]{12}", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            return regex.IsMatch(registroMs);
        }
    }
}
