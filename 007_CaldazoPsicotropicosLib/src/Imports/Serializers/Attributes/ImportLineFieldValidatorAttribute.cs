/*
 * Base for per-field checks read by the serializer. When IsValid returns false, the serializer
 * reports that validator's ErrorMessage.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes
{
    public abstract class ImportLineFieldValidatorAttribute : Attribute
    {
        public abstract bool IsValid(object o);

        public string ErrorMessage { get; set; }
    }
}
