/*
 * Returns a new empty list whatever parameters it receives, so a report fed by this provider
 * always has no rows.
 */
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    public class ThermReportProvider : IReportDataProvider
    {
        public List<DataObjectRow> GetData(params string[] parameters)
        {
            return new List<DataObjectRow>();
        }
    }
}
