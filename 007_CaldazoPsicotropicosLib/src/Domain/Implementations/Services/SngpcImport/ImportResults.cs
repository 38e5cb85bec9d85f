/*
 * Groups parsed import lines by their [LineGroup] property values so that each group can become
 * one movement. GetGroups keeps only lines of the requested type, sorts them by Date and builds a
 * text key from those properties for each line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;
using Caldazo.Psicotropicos.Lib.Movimentations;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport
{
    /// <summary>
    /// Representa os resultados de uma importação
    /// </summary>
    public class ImportResults : IImportResults
    {
        readonly IEnumerable<ImportLine> _lines;
        public ImportResults(IEnumerable<ImportLine> importLines)
        {
            if(importLines == null)
                throw new ArgumentNullException("importLines");

            _lines = importLines;
        }

        /// <summary>
        /// ToLookup keeps groups in order of first appearance and keeps each group's lines in date
        /// order. For a line with Type Medicine, Class Antibiotics and Operation Lost, the key
        /// starts "Medicine@Antibiotics@Lost@" and ends with the Date's text.
        /// </summary>
        public IEnumerable<MovimentationGroup<TImportLine>> GetGroups<TImportLine>() where TImportLine : ImportLine
        {
            var onlyTypedLines = _lines.OfType<TImportLine>().OrderBy(x => x.Date);
            var groupProperties = GetGroupProperties<TImportLine>();


            var lookup = onlyTypedLines.ToLookup(x => GetGroupKey(groupProperties, x));            

            return lookup.Where(x => x.Any()).Select(x => new MovimentationGroup<TImportLine>(x.ToArray())).ToArray();
        }

        private static IEnumerable<System.Reflection.PropertyInfo> GetGroupProperties<TImportLine>() where TImportLine : ImportLine
        {
            return
                typeof (TImportLine).GetProperties().Where(
                    x => x.GetCustomAttributes(typeof (Imports.Serializers.Attributes.LineGroupAttribute), false).Any()
                    ).ToArray();
        }

        private static string GetGroupKey<TImportLine>(IEnumerable<System.Reflection.PropertyInfo> propertyInfos, TImportLine importLine) where TImportLine : ImportLine
        {
            // A null value becomes "(null)", so it still takes its place in the key.
            return propertyInfos.Select(y => (y.GetValue(importLine, null) ?? "(null)").ToString()).Aggregate((a, b) => a + "@" + b);
        }
    }
}
