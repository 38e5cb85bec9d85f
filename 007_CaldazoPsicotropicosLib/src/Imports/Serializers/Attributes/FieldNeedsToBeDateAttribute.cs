/*
 * Import field validator that accepts text parseable as a DateTime.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes
{
    public class FieldNeedsToBeDateAttribute : ImportLineFieldValidatorAttribute
    {
        public bool IsNullable { get; set; }

        public override bool IsValid(object o)
        {
            var dateString = Convert.ToString(o);
            // Convert.ToString turns null into an empty string. When IsNullable is set, an empty
            // or null value passes.
            if (IsNullable && string.IsNullOrEmpty(dateString))
            {
                return true;
            }

            DateTime date;

            // Parsing follows the current culture's date format.
            return DateTime.TryParse(dateString, out date);
        }
    }
}
