/*
 * Import field validator that rejects values that are null or an empty string.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes
{
    public class FieldRequiredAttribute : ImportLineFieldValidatorAttribute
    {
        public override bool IsValid(object o)
        {
            var strValue = Convert.ToString(o);

            // A value of only spaces is not empty, so it passes.
            return !string.IsNullOrEmpty(strValue);
        }
    }
}
