/*
 * Checks only that a string has the exact CNPJ layout: two digits, dot, three digits, dot, three
 * digits, slash, four digits, hyphen, two digits. The check digits are not verified.
 */
using System;
using System.Text.RegularExpressions;

namespace Caldazo.Text.Validators
{
    /// <summary>
    /// Classe que valida CNPJ
    /// </summary>
    public class CNPJ
    {
        private static Regex mobjRegexCNPJ = new Regex(@"^\d\d\.\d\d\d\.\d\d\d\/\d\d\d\d\-\d\d\z", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Valida a string de entrada contra a expressão regular para CNPJ.
        /// </summary>
        /// <param name="input">String de entrada</param>
        /// <returns>Retorna um Boolean, indicando se a string de entrada é ou não um CNPJ válido.</returns>
        public static bool IsValid(string input)
        {
            // The ^ and \z anchors make the whole input fit the pattern, so any leading or
            // trailing text fails. A null input makes Regex.IsMatch throw ArgumentNullException.
            return mobjRegexCNPJ.IsMatch(input);
        }
    }
}
