/*
 * Supplies rows for the RMNR report from the VW_RMNR view for one month and year. GetData filters
 * by product type and up to three list values, with list 5 handled on its own. It then rewrites
 * dates and, for chemistry rows, quantities and measure units as display strings. GetEmply runs a
 * similar query without the product type filter and returns the rows as read. Both take the shared
 * DatabaseLock.SYNC_ROOT around their query.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    public class RMNRReportProvider : IReportDataProvider
    {
        /// <summary>
        /// Mirrors the numeric PRODUCT_TYPE column, with Medicine as 0 and Chemistry as 1. The row
        /// formatting relies on this when it casts the column.
        /// </summary>
        public enum ProductTypes
        {
            Medicine,
            Chemistry        
        }

        /// <summary>
        /// Parameters, in order: month, year, three list values and product type, so at least six
        /// are read. An empty string leaves month and year empty and the numbers at 0.
        /// </summary>
        public List<DataObjectRow> GetData(params string[] parameters)
        {
            var month = "";
            var year = "";
            var list1 = 0;
            var list2 = 0;
            var list3 = 0;
            var productType = 0;

            if (parameters[0] != "")
                month = parameters[0];

            if (parameters[1] != "")
                year = parameters[1];

            if (parameters[2] != "")
                list1 = Convert.ToInt32(parameters[2]);

            if (parameters[3] != "")
                list2 = Convert.ToInt32(parameters[3]);

            if (parameters[4] != "")
                list3 = Convert.ToInt32(parameters[4]);

            if (parameters[5] != "")
                    productType = Convert.ToInt32(parameters[5]);

            var sb = new StringBuilder();
            var tempTable = new List<DataObjectRow>();
            List<DataObjectRow> lista;
            // When the first list is 5, only list 5 is queried and the other two are ignored;
            // otherwise a row matches any of the three. For example, 5, 3, 4 queries list 5 alone,
            // while 3, 4, 5 queries lists 3, 4 and 5.
            if (list1 != 5)
            {
                sb.Append(
                    "SELECT * FROM VW_RMNR WHERE EXTRACT(MONTH FROM (SELL_DATE)) = ? AND EXTRACT(YEAR FROM (SELL_DATE)) = ? AND PRODUCT_TYPE = ? AND (LIST = ? OR LIST = ? OR LIST = ?) ORDER BY MEDICINE_NAME, PRESCRIPTION_DATE");
                lock (DatabaseLock.SYNC_ROOT)
                {
                    tempTable = DataObjectRow.Select(sb.ToString(), month, year, productType, list1, list2, list3);
                }

            }
            else if (list1 == 5)
            {
                sb.Append(
                    "SELECT * FROM VW_RMNR WHERE EXTRACT(MONTH FROM (SELL_DATE)) = ? AND EXTRACT(YEAR FROM (SELL_DATE)) = ? AND PRODUCT_TYPE=? AND LIST = ? ORDER BY MEDICINE_NAME, PRESCRIPTION_DATE");
                lock (DatabaseLock.SYNC_ROOT)
                {
                    tempTable = DataObjectRow.Select(sb.ToString(), month, year, productType, list1);
                }
            }

            lista = new List<DataObjectRow>();
            foreach (var dataObjectRow in tempTable)
            {
                // Every row, medicine or chemistry, gets its prescription date as dd/MM/yyyy text.
                dataObjectRow["PRESCRIPTION_DATE"] = Convert.ToDateTime(dataObjectRow["PRESCRIPTION_DATE"]).ToString("dd/MM/yyyy");

                // Only chemistry rows get the quantity and unit formatting below; medicine rows
                // keep their other values as returned.
                if ((ProductTypes) dataObjectRow["PRODUCT_TYPE"] == ProductTypes.Chemistry)
                {
                    // Both lengths become four-decimal strings here, so the unit suffixes added
                    // further down are appended to text such as 12.5000.
                    dataObjectRow["PROD_LENGTH"] = Convert.ToDouble(dataObjectRow["PROD_LENGTH"]).ToString("n4");
                    dataObjectRow["CHEMISTRY_LENGTH"] = Convert.ToDouble(dataObjectRow["CHEMISTRY_LENGTH"]).ToString("n4");

                    if (dataObjectRow["MEASURE_TYPE"] != DBNull.Value)
                    {
                        // The prescription unit decides the format. Gram and milliliter keep four
                        // decimals, while capsule and pill are converted to integers; each then
                        // gets the unit description appended. An unlisted unit throws
                        // ArgumentOutOfRangeException, which ends the whole report.
                        var measure = (PharmacotechniqueMeasureUnit) dataObjectRow["MEASURE_TYPE"].To<short>();
                        switch (measure)
                        {
                            case PharmacotechniqueMeasureUnit.Gram:
                            case PharmacotechniqueMeasureUnit.Milliliter:
                                dataObjectRow["PROD_PRESCRIPTION_LENGTH"] = Convert.ToDouble(dataObjectRow["PROD_PRESCRIPTION_LENGTH"]).ToString("n4");
                                dataObjectRow["PROD_PRESCRIPTION_LENGTH"] = dataObjectRow["PROD_PRESCRIPTION_LENGTH"] + " " + measure.GetDescription();
                                dataObjectRow["SUB_LENGTH"] = Convert.ToDouble(dataObjectRow["SUB_LENGTH"]).ToString("n4");
                                break;
                            case PharmacotechniqueMeasureUnit.Capsule:
                            case PharmacotechniqueMeasureUnit.Pill:
                                dataObjectRow["PROD_PRESCRIPTION_LENGTH"] = dataObjectRow["PROD_PRESCRIPTION_LENGTH"].To<int>();
                                dataObjectRow["PROD_PRESCRIPTION_LENGTH"] = dataObjectRow["PROD_PRESCRIPTION_LENGTH"] + " " + measure.GetDescription();
                                dataObjectRow["SUB_LENGTH"] = dataObjectRow["SUB_LENGTH"].To<int>();
                                break;
                            default:
                                throw new ArgumentOutOfRangeException();
                        }

                        // The code column is replaced by its description only after the switch has
                        // used the code.
                        dataObjectRow["MEASURE_TYPE"] = measure.GetDescription();
                    }

                    // Unlike the prescription unit above, an unlisted chemistry unit leaves the
                    // columns unchanged rather than raising an error.
                    if (dataObjectRow["MEASURE_TYPE_CHEMISTRY"] != DBNull.Value)
                    {
                        var measure = (ChemistryMeasureUnit)dataObjectRow["MEASURE_TYPE_CHEMISTRY"].To<short>();

                        switch (measure)
                        {
                            case ChemistryMeasureUnit.Gram:
                                dataObjectRow["MEASURE_TYPE_CHEMISTRY"] = measure.GetDescription();
                                // Example: a PROD_LENGTH of 12.5 was formatted as 12.5000 above
                                // and reads 12.5000 G after this line.
                                dataObjectRow["PROD_LENGTH"] = dataObjectRow["PROD_LENGTH"] + " G";
                                dataObjectRow["CHEMISTRY_LENGTH"] = dataObjectRow["CHEMISTRY_LENGTH"] + " G";
                                break;
                            case ChemistryMeasureUnit.Milliliter:
                                dataObjectRow["MEASURE_TYPE_CHEMISTRY"] = measure.GetDescription();
                                dataObjectRow["PROD_LENGTH"] = dataObjectRow["PROD_LENGTH"] + " ML";
                                dataObjectRow["CHEMISTRY_LENGTH"] = dataObjectRow["CHEMISTRY_LENGTH"] + " ML";
                                break;
                            case ChemistryMeasureUnit.Unit:
                                dataObjectRow["MEASURE_TYPE_CHEMISTRY"] = measure.GetDescription();
                                dataObjectRow["PROD_LENGTH"] = dataObjectRow["PROD_LENGTH"] + " UND";
                                dataObjectRow["CHEMISTRY_LENGTH"] = dataObjectRow["CHEMISTRY_LENGTH"] + " UND";
                                break;                                
                        }
                    }
                }

                lista.Add(dataObjectRow);
            }

            return lista;
        }

        /// <summary>
        /// Reads only the first five parameters and filters by month, year and the three lists. It
        /// applies neither a product type filter nor the list 5 special case. Rows are ordered by
        /// sale date rather than prescription date and come back unformatted.
        /// </summary>
        public static List<DataObjectRow> GetEmply(params string[] parameters)
        {
            var month = "";
            var year = "";
            int list1 = 0;
            int list2 = 0;
            int list3 = 0;

            if (parameters[0] != "")
                month = parameters[0];

            if (parameters[1] != "")
                year = parameters[1];

            if (parameters[2] != "")
                list1 = Convert.ToInt32(parameters[2]);

            if (parameters[3] != "")
                list2 = Convert.ToInt32(parameters[3]);

            if (parameters[4] != "")
                list3 = Convert.ToInt32(parameters[4]);

            var sb = new StringBuilder();
            sb.Append("SELECT * FROM VW_RMNR WHERE EXTRACT(MONTH FROM (SELL_DATE)) = ? AND EXTRACT(YEAR FROM (SELL_DATE)) = ? AND (LIST = ? OR LIST = ? OR LIST = ?) ORDER BY MEDICINE_NAME, SELL_DATE");

            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.Select(sb.ToString(), month, year, list1, list2, list3);
            }
        }
    }
}
