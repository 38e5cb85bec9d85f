/*
 * Wraps a non-empty sequence of import lines. It exposes, as a dynamic object, the values of the
 * first line's properties marked with LineGroupAttribute, which the group treats as shared by all
 * its lines.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;

namespace Caldazo.Psicotropicos.Lib.Movimentations
{
    public class MovimentationGroup<TImportLine> 
        where TImportLine : ImportLine
    {
        private readonly IEnumerable<TImportLine> _importLines;
        private readonly ExpandoObject _common;

        public MovimentationGroup(IEnumerable<TImportLine> importLines)
        {
            if(importLines == null)
            {
                throw new ArgumentNullException("importLines");
            }
            // An empty sequence is rejected with the same exception type as null, so First() in
            // SetupExpando always finds an item.
            if(!importLines.Any())
            {
                throw new ArgumentNullException("importLines deve possuir pelo menos 1 item.");
            }
            _importLines = importLines;
            _common = new ExpandoObject();
            SetupExpando();
        }

        private void SetupExpando()
        {
            var firstImportLine = _importLines.First();
            IDictionary<string, object> expandoDictionary = _common;
            // Only properties carrying LineGroupAttribute are copied, keyed by property name, so
            // Common.X returns property X of the first line as read at construction.
            foreach(var propertyInfo in typeof(TImportLine).GetProperties().Where(x=> x.GetCustomAttributes(typeof(LineGroupAttribute), false).Any()))
            {
                expandoDictionary[propertyInfo.Name] = propertyInfo.GetValue(firstImportLine, null);
            }
        }

        public dynamic Common
        {
            get { return _common; }
        }

        public IEnumerable<TImportLine> ImportLines
        {
            get { return _importLines; }
        }
    }
}
