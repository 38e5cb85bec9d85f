/*
 * Supplies custom allowed-values text for a property in import error reports. The serializer
 * prefers it over the type-based default text.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes
{
    public class ExpectedValueAttribute : Attribute
    {
        public ExpectedValueAttribute(string expectedValueDescription)
        {
            ExpectedValueDescription = expectedValueDescription;
        }

        public string ExpectedValueDescription { get; private set; }
    }
}
