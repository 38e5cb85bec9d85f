/*
 * Returns the purchase rows of one product list between two inclusive dates from the VW_BSPO view,
 * ordered by chemistry name. Only rows whose prod_length is non-zero are kept, and that quantity
 * and the measure unit are formatted for display.
 */
using System;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    public class BSPOReportProvider : ReportDataProviderBase, IReportDataProvider
    {


        public List<DataObjectRow> GetData(params string[] parameters)
        {

            var xBeginDate = DateTime.MinValue;
            var xEndDate = DateTime.MaxValue;
            var list = 0;
            var returnLostObs = false;
            var productListTrack = "";


            this.Retrieve(parameters, 0, ref xBeginDate);
            this.Retrieve(parameters, 1, ref xEndDate);
            this.Retrieve(parameters, 2, ref list);
            this.Retrieve(parameters, 3, ref returnLostObs);
            this.Retrieve(parameters, 4, ref productListTrack);

            var productListTrackArray = SplitTo<int>(productListTrack);
           
            List<DataObjectRow> list2;

            lock (DatabaseLock.SYNC_ROOT)
            {
                // A list number outside the tracked values is replaced by 99 before the query, as
                // in the other BSPO providers.
                list = productListTrackArray.Contains(list) ? list : 99;

                list2 = DataObjectRow.Select(@"SELECT * FROM VW_BSPO WHERE purchase_date >= ? AND purchase_date <= ? AND list = ? ORDER BY chemistry_name", xBeginDate, xEndDate, list);
            }

            var returnList = new List<DataObjectRow>();

            foreach (var row in list2)
            {
                // Zero-quantity rows are dropped. In a returned row, prod_length is an "n4" string
                // and measure_type is the ChemistryMeasureUnit description rather than its code.
                if (Convert.ToDouble(row["prod_length"]) != 0)
                {
                    row["prod_length"] = Convert.ToDouble(row["prod_length"]).ToString("n4");
                    var row_measure_type = (ChemistryMeasureUnit)row["measure_type"].To<short>();
                    row["measure_type"] = row_measure_type.GetDescription();
                    returnList.Add(row);
                }
            }
            return returnList;
        }



    }
}
