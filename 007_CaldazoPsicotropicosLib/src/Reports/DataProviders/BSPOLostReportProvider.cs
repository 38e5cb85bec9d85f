/*
 * Returns the loss records of one product list between two dates from the VW_BSPO_LOST view,
 * ordered by chemistry name. Quantities are formatted to four decimals, and the measure and
 * loss-motive codes are turned into descriptions. Every row the view returns is kept; none is
 * filtered out in C#.
 */
using System;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    public class BSPOLostReportProvider : ReportDataProviderBase, IReportDataProvider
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
                // As in the other BSPO providers, a list number not among the tracked values
                // becomes 99; here the substitution runs inside the lock.
                list = productListTrackArray.Contains(list) ? list : 99;
                // Both dates are inclusive bounds on LOST_DATE, and the list number must match
                // exactly.
                list2 = DataObjectRow.Select(@"SELECT * FROM VW_BSPO_LOST WHERE LOST_DATE >= ? AND LOST_DATE <= ? AND LIST = ? ORDER BY CHEMISTRY_NAME", xBeginDate, xEndDate, list);
            }

            foreach (var row in list2)
            {

                row["prod_length"] = Convert.ToDouble(row["prod_length"]).ToString("n4");
                // Here the unit is read with ChemistryMeasureUnit and stored in
                // NAME_MEASURE_TYPE, so MEASURE_TYPE keeps its numeric code.
                var row_measure_type = (ChemistryMeasureUnit)row["MEASURE_TYPE"].To<short>();
                row["NAME_MEASURE_TYPE"] = row_measure_type.GetDescription();
                // A motive of -1 keeps its numeric code. Any other value is cast to LostMotive and
                // replaced by its description in the same column.
                var motive = row["motive"].To<short>();
                if (motive != -1)
                {
                    var motiv = (LostMotive)motive;

                    row["motive"] = motiv.GetDescription();


                }




            }

            return list2;
        }



    }
}
