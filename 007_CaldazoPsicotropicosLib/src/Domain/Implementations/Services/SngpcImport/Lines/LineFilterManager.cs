/*
 * Maps a line's product type, class and operation to the class that should parse it. The
 * constructor scans the executing assembly once for classes tagged with LineFilterAttribute in
 * ProductLineBase's namespace or below. It keys each class by a "type:class:operation" string, and
 * GetFilteredType looks up that key for a FilteredLine.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines.Ex;
using Caldazo.Psicotropicos.Lib.Imports.Serializers;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Brackets;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines
{
    public class LineFilterManager
    {
        private readonly Dictionary<string, Type> _lineTypesMap = new Dictionary<string, Type>();

        public LineFilterManager()
        {
            foreach (Type markedType in GetMarkedTypes(typeof(ProductLineBase).Namespace))
            {
                var markedTypeAttr = markedType.GetCustomAttributes(typeof (LineFilterAttribute), false).Cast<LineFilterAttribute>().Single();
                string filterNotation = GetFilterNotation(markedTypeAttr.LineProductType, markedTypeAttr.LineClass, markedTypeAttr.LineOperation);
                // The indexer overwrites, so if two classes carry the same combination, the one
                // met later in the scan wins.
                _lineTypesMap[filterNotation] = markedType;
            }
        }

        private static IEnumerable<Type> GetMarkedTypes(string @namespace)
        {
            // A prefix match on the namespace, so sub-namespaces such as Ex.Medicine are included.
            return Assembly.GetExecutingAssembly().GetTypes().Where(
                        x => x.IsClass && (x.Namespace ?? "").StartsWith(@namespace)
                    ).Where(
                        x => x.GetCustomAttributes(typeof(LineFilterAttribute), false).Any()
                    )
                ;
        }

        private static string GetFilterNotation(LineProductType lineProductType, LineClass lineClass, LineOperation lineOperation)
        {
            // Enum values format by name, so Medicine, Antibiotics, Lost gives
            // "Medicine:Antibiotics:Lost"; a value with no named member formats as its number.
            return string.Format("{0}:{1}:{2}", lineProductType, lineClass, lineOperation);
        }

        public Type GetFilteredType(FilteredLine filteredLine, ImportLineSerializer serializer, BracketLine bracketLine)
        {
            var filter = GetFilterNotation(filteredLine.LineProductType, filteredLine.LineClass, filteredLine.LineOperation);
            
            // Returns null for an unknown combination; CreateImportLineObject turns that into an
            // InvalidOperationException.
            if(!_lineTypesMap.ContainsKey(filter))
                return null;

            return _lineTypesMap[filter];
        }
    }
}
