/*
 * Marks a property as filled from the field at a zero-based Index of a bracket line, with a
 * description used in error messages. Whether the field may be missing depends on IsOptional,
 * overridden through RequireInSP by a configuration flag.
 */
using System;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;

namespace Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes
{
    public class LineFieldAttribute : Attribute
    {
        public LineFieldAttribute(int index, string description)
        {
            if (description == null) throw new ArgumentNullException(nameof(description));
            Description = description;
            Index = index;
        }

        public int Index { get; private set; }

        public string Description { get; private set; }

        public bool IsOptional { get; set; }

        public bool RequireInSP { get; set; }

        /// <summary>
        /// Returns false when RequireInSP is set and the shared configuration's
        /// RequireCovisaImports is true; otherwise it returns IsOptional. The configuration is read
        /// on every call.
        /// </summary>
        public bool IsRealyOptional()
        {
            if (RequireInSP && SingletonPattern<MainConfig>.Instance.RequireCovisaImports)
            {
                return false;
            }

            return IsOptional;
        }
    }
}
