/*
 * Tests whether a string contains an RG-shaped run: a digit, any character, three digits, any
 * character, three digits, a space and a digit.
 */
using System;
using System.Text.RegularExpressions;

namespace Caldazo.Text.Validators
{
    /// <summary>
    /// Classe que valida RG
    /// </summary>
    public class RG
    {
        /// <summary>
        /// The pattern has no anchors, so IsMatch succeeds when any part of the input fits it. For
        /// example "RG 1.234.567 8 SP" matches.
        /// </summary>
        private static Regex mobjRegexRG = new Regex(@"\d.\d\d\d.\d\d\d \d", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        /// <summary>
        /// Valida a string de entrada contra a expressão regular para RG.
        /// </summary>
        /// <param name="input">String de entrada</param>
        /// <returns>Retorna um Boolean, indicando se a string de entrada é ou não um RG válido.</returns>
        public static bool IsValid(string input)
        {
            return mobjRegexRG.IsMatch(input);
        }
    }
}
