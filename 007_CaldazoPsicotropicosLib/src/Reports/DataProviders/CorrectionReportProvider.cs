/*
 * Lists the stock operations that carry a correction between two dates, each followed by the
 * observations recorded for that correction. GetData joins CORRECTION to the VW_MEDICINE rows in
 * the range and formats quantity, operation type and measure unit. It then runs one OBSERVATION
 * query per row and appends a synthetic OBS. row for each observation right after its operation.
 */
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System;
using System.Collections.Generic;
using System.Text;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    public class CorrectionReportProvider : IReportDataProvider
    {
        

        public List<DataObjectRow> GetData(params string[] parameters)
        {



            // Parameters are read directly rather than through Retrieve. At least two are
            // required, and each must convert with Convert.ToDateTime, or an exception propagates.
            var xBeginDate = Convert.ToDateTime(parameters[0]);
            var xEndDate = Convert.ToDateTime(parameters[1]);

            var sqlQuery = new StringBuilder();

            sqlQuery.AppendLine("SELECT ");
            sqlQuery.AppendLine("	CORRECTION.\"TYPE\" AS CORRECTION_TYPE, ");
            sqlQuery.AppendLine("	CORRECTION.ID AS CORRECTION_ID, ");
            sqlQuery.AppendLine("	VW_MEDICINE.* ");
            sqlQuery.AppendLine("	");
            sqlQuery.AppendLine("	FROM CORRECTION ");
            sqlQuery.AppendLine("		INNER JOIN ");
            // The derived table keeps only VW_MEDICINE rows in the inclusive date range that have
            // a CORRECTION_ID. The inner join then attaches the correction's TYPE and ID.
            sqlQuery.AppendLine("			(SELECT * FROM VW_MEDICINE WHERE (OPERATION_DATE >= ?) AND (OPERATION_DATE <= ?) AND (CORRECTION_ID IS NOT NULL)) VW_MEDICINE ON ");
            sqlQuery.AppendLine("				CORRECTION_ID = CORRECTION.ID;");
            List<DataObjectRow> list2;

            lock (DatabaseLock.SYNC_ROOT)
            {
                list2 = DataObjectRow.Select(sqlQuery.ToString(), xBeginDate, xEndDate);
            }

            var returnList = new List<DataObjectRow>();
            List<DataObjectRow> list_com_obs;
            foreach (DataObjectRow row in list2)
            {
                row["product_length"] = Convert.ToDouble(row["product_length"]).ToString("n4");
                

                // Operation codes matched by none of the four cases leave operation_type_name
                // unset.
                switch (Convert.ToInt16(row["operation_type"]))
                {
                    case (short)DataMovimentationUtils.EnumMovimentationType.Lost:
                        row["operation_type_name"] = "Perda";
                        break;
                    case (short)DataMovimentationUtils.EnumMovimentationType.Purchase:
                        row["operation_type_name"] = "Compra";
                        break;
                    case (short)DataMovimentationUtils.EnumMovimentationType.Sell:                        
                            row["operation_type_name"] = "Venda";
                        break;
                    case (short)DataMovimentationUtils.EnumMovimentationType.Transfer:
                        row["operation_type_name"] = "Transf.";
                        break;
                }


                // Codes 1 to 3 become unit names; any other code stays numeric.
                switch (Convert.ToInt16(row["measure_type"]))
                {
                    case 1:
                        row["measure_type"] = "Miligrama";
                        break;
                    case 2:
                        row["measure_type"] = "Mililitro";
                        break;
                    case 3:
                        row["measure_type"] = "Unidade (U)";
                        break;

                }


                // The unboxing cast requires CORRECTION_ID to be stored as a long; any other
                // numeric type throws InvalidCastException.
                var row_correction_id = (long)row["CORRECTION_ID"];

                lock (DatabaseLock.SYNC_ROOT)
                {
                    // One extra query runs per operation row, each under its own short lock. If
                    // several rows share a correction, each of them is followed by the same
                    // observations.
                    list_com_obs = DataObjectRow.Select(@"SELECT * FROM OBSERVATION WHERE CORRECTION_ID = ?",row_correction_id);
                }
                // The operation is added before its observations so that they appear directly
                // beneath it.
                returnList.Add(row);
                foreach (DataObjectRow row_com_obs in list_com_obs)
                {
                    // Observation rows reuse the operation columns. The text goes in product_name,
                    // and the other cells get "&nbsp;" so they render as blank cells in the HTML
                    // output.
                    DataObjectRow new_row = new Bridevan.Biblioteca.DatabaseLib.DataObject.DataObjectRow();
                    new_row["operation_type_name"] = "OBS.";
                    new_row["operation_date"] = "&nbsp;";
                    new_row["document_number"] = "&nbsp;";
                    new_row["product_name"] = row_com_obs["OBSERVATION"];
                    new_row["manufacture_group_number"] = "&nbsp;";
                    new_row["product_length"] = "&nbsp;";
                    returnList.Add(new_row);
                }
                
            }

            return returnList;
              


        }
    }
}
