/*
 * Import field validator that accepts only one or more ASCII digits.
 */
using System;
using System.Text.RegularExpressions;

namespace Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes
{
    public class FieldNeedsToBeNumbersAttribute : ImportLineFieldValidatorAttribute
    {
        /// <summary>
        /// The + rejects an empty value. For example, "00123" passes, while "12.5" and "" fail.
        /// </summary>
        private static readonly Regex _VALIDATOR_REGEX = new Regex(@"^[0-9]+$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        public override bool IsValid(object o)
        {
            var str = Convert.ToString(o);
            return _VALIDATOR_REGEX.IsMatch(str);
        }
    }
}
