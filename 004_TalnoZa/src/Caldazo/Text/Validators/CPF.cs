/*
 * Checks a string against the punctuated CPF layout and formats a raw character string into that
 * layout. Feeding ToCpf exactly eleven digits gives text that IsValid accepts.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Caldazo.Text.Validators
{
    /// <summary>
    /// Classe que valida CPF
    /// </summary>
    public class CPF
    {
        /// <summary>
        /// \A and \z anchor the whole string, so "123.456.789-01" matches but the same text with
        /// anything around it does not. Only the shape is checked, not the check digits.
        /// </summary>
        private static Regex mobjRegexCPF = new Regex(@"\A\d\d\d\.\d\d\d\.\d\d\d\-\d\d\z", RegexOptions.Compiled | RegexOptions.IgnoreCase);
        private const int CPF_MAX_DIGITS = 11;
        /// <summary>
        /// Valida a string de entrada contra a expressão regular para CPF.
        /// </summary>
        /// <param name="input">String de entrada</param>
        /// <returns>Retorna um Boolean, indicando se a string de entrada é ou não um CPF válido.</returns>
        public static bool IsValid(string input)
        {
            return mobjRegexCPF.IsMatch(input);
        }

        public static string ToCpf(string input)
        {
            // Pads with spaces to at least eleven characters so the fixed indexing below never
            // runs past the end. Input must not be null, and characters after the eleventh are
            // dropped.
            while (input.Length < CPF_MAX_DIGITS)
                input += " ";

            StringBuilder sb = new StringBuilder();
            int pos = 0;

            // Copies 3+3+3+2 characters with separators between them. For example "12345678901"
            // becomes "123.456.789-01", while "1234" becomes "123.4  .   -  ", which IsValid then
            // rejects.
            sb.Append(input[pos++]);
            sb.Append(input[pos++]);
            sb.Append(input[pos++]);
            sb.Append('.');
            sb.Append(input[pos++]);
            sb.Append(input[pos++]);
            sb.Append(input[pos++]);
            sb.Append('.');
            sb.Append(input[pos++]);
            sb.Append(input[pos++]);
            sb.Append(input[pos++]);
            sb.Append('-');
            sb.Append(input[pos++]);
            sb.Append(input[pos++]);
            return sb.ToString();
        }
    }
}
