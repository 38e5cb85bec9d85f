using System.Linq;
using System.Text;

namespace System
{
    /// <summary>
    /// String and byte helpers shared by the library and the program.
    /// </summary>
    public static class StringExtensions
    {
        /// <summary>
        /// Keeps only the digits: "12.345.678/0001-90" becomes "12345678000190". Null stays null.
        /// </summary>
        public static string NumbersOnly(this string value)
        {
            if (value == null) return null;

            return new string(value.Where(char.IsDigit).ToArray());
        }

        /// <summary>
        /// Formats a CNPJ as 00.000.000/0000-00; a value without 14 digits is returned as it was given.
        /// </summary>
        public static string ToCnpjFormat(this string value)
        {
            var digits = value.NumbersOnly();
            if (digits == null || digits.Length != 14) return value;

            return string.Format("{0}.{1}.{2}/{3}-{4}", digits.Substring(0, 2), digits.Substring(2, 3),
                                 digits.Substring(5, 3), digits.Substring(8, 4), digits.Substring(12, 2));
        }

        /// <summary>
        /// Formats an MS registration as 0.0000.0000.000-0; a value without 13 digits is returned as it was given.
        /// </summary>
        public static string ToRegMsFormat(this string value)
        {
            var digits = value.NumbersOnly();
            if (digits == null || digits.Length != 13) return value;

            return string.Format("{0}.{1}.{2}.{3}-{4}", digits.Substring(0, 1), digits.Substring(1, 4),
                                 digits.Substring(5, 4), digits.Substring(9, 3), digits.Substring(12, 1));
        }

        public static byte[] GetBytes(this string value, Encoding encoding)
        {
            return encoding.GetBytes(value);
        }

        public static string Decode(this byte[] bytes, Encoding encoding)
        {
            return encoding.GetString(bytes);
        }
    }
}
