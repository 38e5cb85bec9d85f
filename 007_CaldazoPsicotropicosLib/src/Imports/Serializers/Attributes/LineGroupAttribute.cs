/*
 * Marker attribute with no data.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes
{
    public class LineGroupAttribute : Attribute
    {
        
    }
}
