/*
 * Attaches a description to an enum member. The serializer's error report shows this description
 * next to the member's import value.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes
{
    /// <summary>
    /// Allowed only on fields, at most once each, which is how enum members are declared.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public class ImportLineEnumDescriptionAttribute : Attribute
    {
        private readonly string _description;

        public ImportLineEnumDescriptionAttribute(string description)
        {
            if (description == null)
                throw new ArgumentNullException(nameof(description));

            _description = description;
        }

        public string Description
        {
            get { return _description; }
        }
    }
}
