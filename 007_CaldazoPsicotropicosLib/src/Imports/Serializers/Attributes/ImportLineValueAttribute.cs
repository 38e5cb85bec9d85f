/*
 * Gives an enum member the text that represents it in an import line. The serializer matches this
 * text without regard to case.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes
{
    /// <summary>
    /// At most one per enum field. The serializer reads the first one it finds.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = false, Inherited = false)]
    public sealed class ImportLineValueAttribute : Attribute
    {
        private readonly string _name;

        public ImportLineValueAttribute(string name)
        {
            if (name == null)
                throw new ArgumentNullException(nameof(name));

            _name = name;
        }

        public string Name
        {
            get { return _name; }
        }
    }
}
