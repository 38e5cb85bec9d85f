/*
 * Builds the rows for a monthly loss report. GetData parses the string parameters and calls
 * Select, which picks the medicine or chemistry loss view and queries it by month, year and
 * operation type, plus product class when one is given. GetData then rewrites codes and quantities
 * as display text, and ConvertToDataObjectRow copies each DataTable row into a DataObjectRow. The
 * query runs under the shared DatabaseLock.SYNC_ROOT, so it does not overlap other queries taken
 * under the same lock.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    public class LostReportProvider : IReportDataProvider
    {
        public LostReportProvider()
        {
        }

        /// <summary>
        /// Expects at least five parameters: month, year, operation type, product type and product
        /// class. An empty string leaves the first four at their defaults, which are empty text or
        /// 0. The fifth is always converted, so it must be numeric; -1 means no class filter.
        /// </summary>
        public List<DataObjectRow> GetData(params string[] parameters)
        {
            var month = "";
            var year = "";
            int productType = 0;
            int operationType = 0;
            if (parameters[0] != "")
                month = parameters[0];

            if (parameters[1] != "")
                year = parameters[1];

            if (parameters[2] != "")
                operationType = Convert.ToInt32(parameters[2]);

            if (parameters[3] != "")
                productType = Convert.ToInt32(parameters[3]);

            int productClass = Convert.ToInt16(parameters[4]);

            var dataSet = Select(month, year, operationType, productType, productClass);

            // Walks the rows from last to first, so the first pass handles the last row. That is
            // where the extra label column is added, before any row writes to it.
            for (int i = dataSet.Tables[0].Rows.Count - 1; i >= 0; i--)
            {
                var item = dataSet.Tables[0].Rows[i];
                // The n4 format gives four decimals with culture-dependent group separators; for
                // example, 1234.5 becomes 1,234.5000 in an English culture.
                item["product_length"] = Convert.ToDouble(item["product_length"]).ToString("n4");
                // Replaces the numeric operation code with its label. Codes outside 1 to 8 become
                // an empty string.
                item["OPERATION"] = ExtractOperationInfo(Convert.ToInt16(item["OPERATION"]));

                if (productType == 1)
                {
                    // Adds the label column once, on the first pass. With no rows the loop never
                    // runs, so the column is absent from the result.
                    if (i == dataSet.Tables[0].Rows.Count - 1)
                        item.Table.Columns.Add("NAME_MEASURE_TYPE");

                    // Rows without a measure type keep NAME_MEASURE_TYPE null rather than an empty
                    // label.
                    if (item["MEASURE_TYPE"] != DBNull.Value)
                        item["NAME_MEASURE_TYPE"] = ExtractMeasureTypeInfo(Convert.ToInt16(item["MEASURE_TYPE"]));
                }
            }

            return ConvertToDataObjectRow(dataSet.Tables[0]);
        }

        /// <summary>
        /// Maps measure codes 1 to 4 to their labels. Any other code yields an empty string.
        /// </summary>
        private string ExtractMeasureTypeInfo(short measureType)
        {
            string measureText = string.Empty;
            switch (measureType)
            {
                case 1:
                    measureText = "Miligrama";
                    break;
                case 4:
                    measureText = "Cápsula";
                    break;
                case 3:
                    measureText = "Comprimido";
                    break;
                case 2:
                    measureText = "Mililitro";
                    break;
            }

            return measureText;
        }

        /// <summary>
        /// Maps operation codes 1 to 8 to the loss reasons shown on the report.
        /// </summary>
        private string ExtractOperationInfo(short operation)
        {
            string operationText = string.Empty;
            switch (operation)
            {
                case 1:
                    operationText = "Furto / Roubo";
                    break;
                case 2:
                    operationText = "Avaria";
                    break;
                case 3:
                    operationText = "Vencimento";
                    break;
                case 4:
                    operationText = "Apreensão / Recolhimento pela Visa";
                    break;
                case 5:
                    operationText = "Perda no processo";
                    break;
                case 6:
                    operationText = "Coleta para controle de qualidade";
                    break;
                case 7:
                    operationText = "Perda por exclusão da portaria 344";
                    break;
                case 8:
                    operationText = "Perda por desvio de qualidade";
                    break;
            }

            return operationText;
        }

        /// <summary>
        /// Produces one DataObjectRow per DataTable row, in table order, with every column copied
        /// under its own column name.
        /// </summary>
        public List<DataObjectRow> ConvertToDataObjectRow(DataTable objDataTable)
        {
            var dataObjetcList = new List<DataObjectRow>();

            foreach (DataRow ti in objDataTable.Rows)
            {
                var dataObjectRow = new DataObjectRow();

                foreach (DataColumn dataColumn in objDataTable.Columns)
                {
                    dataObjectRow[dataColumn.ColumnName] = ti[dataColumn.ColumnName];
                }

                dataObjetcList.Add(dataObjectRow);
            }

            return dataObjetcList;
        }

        /// <summary>
        /// Only month, year and operation type are bound as arguments, in that order. Product class
        /// is written into the SQL text and left out when it is -1. Any product type other than 0
        /// reads the chemistry view.
        /// </summary>
        public static DataSet Select(string month, string year, int operationType, int productType, int productClass)
        {
            var builder = new StringBuilder();

            builder.Append(" SELECT * FROM ");
            builder.Append(productType == 0 ? "VW_RMP_MEDICINE" : "VW_RMP_CHEMISTRY");

            builder.Append(" WHERE ");
            builder.Append(
                " EXTRACT(MONTH FROM (operation_date)) = ? AND EXTRACT(YEAR FROM (operation_date)) = ?");

            builder.Append(" AND operation_type = ? ");

            if (productClass != -1)
            {
                builder.Append(" AND product_class = ").Append(productClass);
            }

            builder.Append(" ORDER BY operation_date DESC, id DESC, product_name");

            var queryString = builder.ToString();

            // Holding the shared lock keeps this query from running while another query under the
            // same lock is in progress.
            lock (DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(queryString,
                    month, year, operationType);
            }
        }
    }
}
