/*
 * Supplies the cover report's data by running one fixed query on the employee table while holding
 * the shared database lock; the parameters are ignored.
 */
namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;

    public class CoverReportProvider : IReportDataProvider
    {
        #region Constructors and Destructors

        public CoverReportProvider()
        {
        }

        #endregion

        #region Public Methods

        public List<DataObjectRow> GetData(params string[] parameters)
        {
            var query = new StringBuilder();

            lock (DatabaseLock.SYNC_ROOT)
            {
                // The query has no placeholders, so an empty argument array is passed, and the
                // result is whatever employee rows have id 0, possibly none.
                return DataObjectRow.Select("select * from employee where id = 0", new object[0]);
            }
        }

        #endregion
    }
}
