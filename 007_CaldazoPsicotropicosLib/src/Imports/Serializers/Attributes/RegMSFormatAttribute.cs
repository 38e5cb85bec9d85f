/*
 * Import field validator requiring exactly 13 numeric characters.
 */
using System;
using System.Linq;

namespace Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes
{
    public class RegMsFormatAttribute : ImportLineFieldValidatorAttribute
    {
        public override bool IsValid(object o)
        {
            var regField = Convert.ToString(o);
            // Char.IsNumber also accepts non-ASCII numeric characters. An empty value passes this
            // check but fails the length check.
            if (regField.Any(x => Char.IsNumber(x) == false))
            {
                return false;
            }
            if (regField.Length != 13)
            {
                return false;
            }
            return true;
        }
    }
}
