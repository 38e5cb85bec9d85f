/*
 * Builds the rows for the book report, a chronological list of purchases, sales, transfers and
 * losses for each product. It reads its dates from the positional parameters and its options from
 * ReportTransformer.Instance.ReportParameters. It moves the start of the period forward to the
 * last inventory date when needed, runs a four-branch UNION ALL query, and keeps only the products
 * whose active ingredient belongs to the chosen group of lists. Before it returns, it works out
 * the page count from the rows for each manufacturer and product and writes it back into the
 * shared report parameters. When IgnoreStock is set, only that page count is produced and the list
 * returned is empty.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Utils;
using Caldazo.Psicotropicos.Lib.Reports.DataProviders;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    /// <summary>
    /// Unlike the BMPO providers, this class reads the parameters array by index directly, so the
    /// caller must supply at least three entries.
    /// </summary>
    public class BookReportProvider : IReportDataProvider
    {
        public List<DataObjectRow> GetData(params String[] parameters)
        {
            // limitDate holds the start of the query range and limitDate2 its end. startDate is
            // later set to the last inventory date.
            DateTime startDate = DateTime.MinValue, limitDate = DateTime.MinValue, limitDate2 = DateTime.MaxValue;

            // An empty string keeps the default. Any other text must parse as a date, or Convert
            // throws a FormatException.
            if (parameters[0] != "")
                limitDate = Convert.ToDateTime(parameters[0]);

            if (parameters[1] != "")
                limitDate2 = Convert.ToDateTime(parameters[1]);

            if (parameters[2] != "")
                Convert.ToInt64(parameters[2]);  

            // Book.list_type picks the group of lists handled by GetListRows: 0, 1 or 2.
            int listType = Convert.ToInt32(ReportTransformer.Instance.ReportParameters["Book.list_type"]);
            // The stock refresh runs only when Book.IgnoreStock is false. It runs before the
            // query, so the STOCK_LENGTH columns read below reflect it.
            if (!Convert.ToBoolean(ReportTransformer.Instance.ReportParameters["Book.IgnoreStock"]))
            {
                DataMovimentationUtils.SetStockLengthByProduct(DateTime.MinValue);//Atualiza o estoque
            }

            // The period never begins before the last inventory. If the requested start is
            // earlier, or none was given so it is MinValue, the query starts at the last inventory
            // date instead.
            startDate = RelInventoryManufactureGroup.LastDateInventory(RelInventoryManufactureGroup.LastInventory());
            if (limitDate <= startDate)
            {
                limitDate = startDate;
            }

            // Each branch yields the same columns and tags its rows with OPERATION_TYPE 1
            // purchase, 2 sale, 3 transfer or 4 loss. Transfer quantities go into SELL_LENGTH.
            // HISTORIC holds the origin company, the customer, the destination company or the loss
            // motive. Because every join is an inner join, a sale without a prescription, doctor
            // and customer, or a purchase or transfer without a ticket sale and company, does not
            // appear. UNION ALL keeps duplicates. The final ORDER BY groups the rows by product,
            // in date order.
            string sql = " SELECT * FROM (\r\n" +
                    "                    SELECT REL_PURCHASE_MANUFACTURE_GROUP.ID AS ID,\r\n" +
                    "                                       1 AS OPERATION_TYPE,\r\n" +
                    "                                       EXTRACT(DAY FROM PURCHASE.PURCHASE_DATE) AS DAY_DATE,\r\n" +
                    "                                       EXTRACT(MONTH FROM PURCHASE.PURCHASE_DATE) AS MONTH_DATE,\r\n" +
                    "                                       EXTRACT(YEAR FROM PURCHASE.PURCHASE_DATE) AS YEAR_DATE,\r\n" +
                    "                                       PURCHASE.PURCHASE_DATE AS OPERATION_DATE,\r\n" +
                    "                                       COMPANY.NAME AS HISTORIC,\r\n" +
                    "                                       PRODUCT.NAME AS PRODUCT_NAME,\r\n" +
                    "                                       REL_PURCHASE_MANUFACTURE_GROUP.PROD_LENGTH AS PURCHASE_LENGTH,\r\n" +
                    "                                       0 AS SELL_LENGTH,\r\n" +
                    "                                       0 AS LOST_LENGTH,\r\n" +
                    "                                       REL_PURCHASE_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,\r\n" +
                    "                                       PRODUCT.ID AS PRODUCT_ID,\r\n" +
                    "                                       '-' AS ASS,\r\n" +
                    "                                       'Nº ' || CAST(TICKET_SALE.NUMBER AS VARCHAR(20)) AS OBS,\r\n" +
                    "                                       P1.NAME AS CHEMISTRY_NAME,\r\n" +
                    "                                       MANUFACTURE.NAME AS MANUFACTURE_NAME\r\n" +
                    "\r\n" +
                    "                                FROM TICKET_SALE INNER JOIN PURCHASE ON TICKET_SALE.ID = PURCHASE.TICKET_SALE_ID\r\n" +
                    "                                     INNER JOIN REL_PURCHASE_MANUFACTURE_GROUP ON PURCHASE.ID = REL_PURCHASE_MANUFACTURE_GROUP.PURCHASE_ID\r\n" +
                    "                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_PURCHASE_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID\r\n" +
                    "                                     INNER JOIN COMPANY ON COMPANY.ID = TICKET_SALE.ORIGIN_COMPANY_ID\r\n" +
                    "                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID\r\n" +
                    "                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB\r\n" +
                    "                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID\r\n" +
                    "                                    \r\n" +
                    "                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND PURCHASE.PURCHASE_DATE >= ? AND PURCHASE.PURCHASE_DATE <= ?\r\n" +
                    "\r\n" +
                    "                                UNION ALL\r\n" +
                    "\r\n" +
                    "\r\n" +
                    "                                SELECT REL_SELL_MANUFACTURE_GROUP.ID AS ID,\t\r\n" +
                    "                                       2 AS OPERATION_TYPE,\r\n" +
                    "                                       EXTRACT(DAY FROM SELL.SELL_DATE) AS DAY_DATE,\r\n" +
                    "                                       EXTRACT(MONTH FROM SELL.SELL_DATE) AS MONTH_DATE,\r\n" +
                    "                                       EXTRACT(YEAR FROM SELL.SELL_DATE) AS YEAR_DATE,\r\n" +
                    "                                       SELL.SELL_DATE AS OPERATION_DATE,\r\n" +
                    "                                       CUSTOMER.NAME AS HISTORIC,\r\n" +
                    "                                       PRODUCT.NAME AS PRODUCT_NAME,\r\n" +
                    "                                       0 AS PURCHASE_LENGTH,\r\n" +
                    "                                       REL_SELL_MANUFACTURE_GROUP.PROD_LENGTH AS SELL_LENGTH,\r\n" +
                    "                                       0 AS LOST_LENGTH,\r\n" +
                    "                                       REL_SELL_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,\r\n" +
                    "                                       PRODUCT.ID AS PRODUCT_ID,\r\n" +
                    "                                       '-' AS ASS,\r\n" +
                    "                                       'Nº ' || CAST(PRESCRIPTION.NUMBER AS VARCHAR(20)) AS OBS,\r\n" +
                    "                                       P1.NAME AS CHEMISTRY_NAME,\r\n" +
                    "                                       MANUFACTURE.NAME AS MANUFACTURE_NAME\r\n" +
                    "\r\n" +
                    "\r\n" +
                    "                                FROM PRESCRIPTION   INNER JOIN REL_SELL_MANUFACTURE_GROUP ON PRESCRIPTION.ID = REL_SELL_MANUFACTURE_GROUP.PRESCRIPTION_ID\r\n" +
                    "                                     INNER JOIN SELL ON SELL.ID = REL_SELL_MANUFACTURE_GROUP.SELL_ID\r\n" +
                    "                                     INNER JOIN DOCTOR ON DOCTOR.ID = PRESCRIPTION.DOCTOR_ID\r\n" +
                    "                                     INNER JOIN CUSTOMER ON CUSTOMER.ID = PRESCRIPTION.CUSTOMER_ID\r\n" +
                    "                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_SELL_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID\r\n" +
                    "                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID\r\n" +
                    "                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB\r\n" +
                    "                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID\r\n" +
                    "                                    \r\n" +
                    "                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND SELL.SELL_DATE >= ? AND SELL.SELL_DATE <= ?\r\n" +
                    "\r\n" +
                    "                                UNION ALL\r\n" +
                    "\r\n" +
                    "                                SELECT REL_TRANSFER_MANUFACTURE_GROUP.ID AS ID,\r\n" +
                    "                                       3 AS OPERATION_TYPE,\r\n" +
                    "                                       EXTRACT(DAY FROM TRANSFER.TRANSFER_DATE) AS DAY_DATE,\r\n" +
                    "                                       EXTRACT(MONTH FROM TRANSFER.TRANSFER_DATE) AS MONTH_DATE,\r\n" +
                    "                                       EXTRACT(YEAR FROM TRANSFER.TRANSFER_DATE) AS YEAR_DATE,\r\n" +
                    "                                       TRANSFER.TRANSFER_DATE AS OPERATION_DATE,\r\n" +
                    "                                       CAST(DESTINY_COMPANY.NAME AS VARCHAR(256)) AS HISTORIC,\r\n" +
                    "                                       PRODUCT.NAME AS PRODUCT_NAME,\r\n" +
                    "                                       0 AS PURCHASE_LENGTH,\r\n" +
                    "                                       REL_TRANSFER_MANUFACTURE_GROUP.PROD_LENGTH AS SELL_LENGTH,\r\n" +
                    "                                       0 AS LOST_LENGTH,\r\n" +
                    "                                       REL_TRANSFER_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,\r\n" +
                    "                                       PRODUCT.ID AS PRODUCT_ID,\r\n" +
                    "                                       '-' AS ASS,\r\n" +
                    "                                       'Nº ' || CAST(TICKET_SALE.NUMBER AS VARCHAR(20)) AS OBS,\r\n" +
                    "                                       P1.NAME AS CHEMISTRY_NAME,\r\n" +
                    "                                       MANUFACTURE.NAME AS MANUFACTURE_NAME\r\n" +
                    "\r\n" +
                    "                                FROM TICKET_SALE INNER JOIN TRANSFER ON TICKET_SALE.ID = TRANSFER.TICKET_SALE_ID\r\n" +
                    "                                     INNER JOIN REL_TRANSFER_MANUFACTURE_GROUP ON TRANSFER.ID = REL_TRANSFER_MANUFACTURE_GROUP.TRANSFER_ID\r\n" +
                    "                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_TRANSFER_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID\r\n" +
                    "                                     INNER JOIN COMPANY DESTINY_COMPANY ON DESTINY_COMPANY.ID = TICKET_SALE.DESTINY_COMPANY_ID\r\n" +
                    "                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID\r\n" +
                    "                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB\r\n" +
                    "                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID\r\n" +
                    "                                    \r\n" +
                    "                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND TRANSFER.TRANSFER_DATE >= ? AND TRANSFER.TRANSFER_DATE <= ?\r\n" +
                    "\r\n" +
                    "                                UNION ALL\r\n" +
                    "\r\n" +
                    "                                SELECT REL_LOST_MANUFACTURE_GROUP.ID AS ID,\r\n" +
                    "                                       4 AS OPERATION_TYPE,\r\n" +
                    "                                       EXTRACT(DAY FROM LOST.LOST_DATE) AS DAY_DATE,\r\n" +
                    "                                       EXTRACT(MONTH FROM LOST.LOST_DATE) AS MONTH_DATE,\r\n" +
                    "                                       EXTRACT(YEAR FROM LOST.LOST_DATE) AS YEAR_DATE,\r\n" +
                    "                                       LOST.LOST_DATE AS OPERATION_DATE,\r\n" +
                    "                                       CAST(REL_LOST_MANUFACTURE_GROUP.MOTIVE AS VARCHAR(256)) AS HISTORIC,\r\n" +
                    "                                       PRODUCT.NAME AS PRODUCT_NAME,\r\n" +
                    "                                       0 AS PURCHASE_LENGTH,\r\n" +
                    "                                       0 AS SELL_LENGTH,\r\n" +
                    "                                       REL_LOST_MANUFACTURE_GROUP.PROD_LENGTH AS LOST_LENGTH,\r\n" +
                    "                                       REL_LOST_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,\r\n" +
                    "                                       PRODUCT.ID AS PRODUCT_ID,\r\n" +
                    "                                       '-' AS ASS,\r\n" +
                    "                                       '' AS OBS,\r\n" +
                    "                                       P1.NAME AS CHEMISTRY_NAME,\r\n" +
                    "                                       MANUFACTURE.NAME AS MANUFACTURE_NAME\r\n" +
                    "\r\n" +
                    "                                FROM LOST INNER JOIN REL_LOST_MANUFACTURE_GROUP ON LOST.ID = REL_LOST_MANUFACTURE_GROUP.LOST_ID\r\n" +
                    "                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_LOST_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID\r\n" +
                    "                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID\r\n" +
                    "                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB\r\n" +
                    "                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID\r\n" +
                    "                                    \r\n" +
                    "                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND LOST.LOST_DATE >= ? AND LOST.LOST_DATE <= ?\r\n" +
                    "                    ) ORDER BY PRODUCT_ID, OPERATION_DATE, ID, PRODUCT_NAME;";

            List<DataObjectRow> list;
            lock (Caldazo.Psicotropicos.Lib.DataObjects.DatabaseLock.SYNC_ROOT)
            {
                // There are eight placeholders, one inclusive start/end pair for each of the four
                // UNION branches, in branch order.
                list = DataObjectRow.Select(sql, limitDate, limitDate2, limitDate, limitDate2, limitDate, limitDate2, limitDate, limitDate2);
            }

            // Fetches the medicine products in the chosen group of lists, used as the filter
            // below.
            List<DataObjectRow> listMedicines = GetListRows(listType);

            List<DataObjectRow> newList = new List<DataObjectRow>();

            // A row is kept if its product_id matches any medicine returned by GetListRows. The
            // break stops the search at the first match, so a row is added at most once even if
            // the same product appears more than once.
            foreach (DataObjectRow row in list)
            {
                foreach (DataObjectRow listRow in listMedicines)
                {
                    if (Convert.ToInt64(row["product_id"]) == Convert.ToInt64(listRow["product_id"]))
                    {
                        newList.Add(row);
                        break;
                    }
                }
            }

            // Book.pageLen must be a positive number; zero makes the decimal division below throw
            // a DivideByZeroException.
            int linesPerPage = Convert.ToInt32(ReportTransformer.Instance.ReportParameters["Book.pageLen"]);
            // Counts the rows for each manufacturer name plus product id. Each such group is paged
            // on its own.
            Dictionary<string, int> groups = new Dictionary<string, int>();
            foreach (DataObjectRow row in newList)
            {
                long productId = Convert.ToInt64(row["product_id"]);
                string key = row["manufacture_name"] + "_" + productId;
                if (!groups.ContainsKey(key))
                {
                    groups[key] = 0;
                }

                groups[key]++;
            }

            int totalPages = 0;
            foreach (string key in groups.Keys)
            {
                // Each group is rounded up to whole pages. For example, groups of 45 and 10 rows
                // at 40 lines per page give 2 + 1 = 3 pages.
                totalPages += (int)Math.Ceiling((decimal)groups[key] / linesPerPage);
            }

            // The total is stored as a string in the shared report parameters, for the report to
            // read.
            ReportTransformer.Instance.ReportParameters["Therm.nPaginas"] = totalPages.ToString();

            // This check comes after the page count is stored, so with IgnoreStock the caller
            // still gets Therm.nPaginas but no data rows.
            if (Convert.ToBoolean(ReportTransformer.Instance.ReportParameters["Book.IgnoreStock"]))
            {
                return new List<DataObjectRow>();
            }

            return newList;
        }

        /// <summary>
        /// Returns the medicine products (PRODUCT_TYPE 0) whose matching active ingredient
        /// (PRODUCT_TYPE 1, same CODE_DCB) is in one of the lists mapped from listType.
        /// </summary>
        private List<DataObjectRow> GetListRows(int listType)
        {
            List<int> listTypes = new List<int>();
            // Maps the group code to list numbers: 0 gives lists 1 and 2, 1 gives lists 3 to 5, 2
            // gives lists 6, 7, 9 and 10. Any other value adds no numbers, so the WHERE clause is
            // left with no condition.
            switch (listType)
            {
                case 0:
                    listTypes.Add(1);
                    listTypes.Add(2);
                    break;
                case 1:
                    listTypes.Add(3);
                    listTypes.Add(4);
                    listTypes.Add(5);
                    break;
                case 2:
                    listTypes.Add(6);
                    listTypes.Add(7);
                    listTypes.Add(9);
                    listTypes.Add(10);
                    break;
            }

            StringBuilder sqlWhere = new StringBuilder();

            bool addedOR = false;

            // addedOR puts " OR " before every value after the first. For example, group 1 gives
            // "CHEMS.LIST = 3 OR CHEMS.LIST = 4 OR CHEMS.LIST = 5".
            foreach (int listValue in listTypes)
            {
                if (addedOR)
                {
                    sqlWhere.Append(" OR ");
                }

                addedOR = true;
                sqlWhere.Append("CHEMS.LIST = ").Append(listValue);
            }

            StringBuilder sql = new StringBuilder();
            // MEDS and CHEMS are the same PRODUCT table, split by PRODUCT_TYPE and matched on
            // CODE_DCB. A medicine that matches several ingredients in the chosen lists is
            // returned once for each.
            sql.AppendLine("SELECT MEDS.ID AS PRODUCT_ID, MEDS.NAME, MEDS.CODE_DCB, CHEMS.CODE_DCB, CHEMS.LIST FROM ");
            sql.AppendLine("            (SELECT * FROM PRODUCT WHERE PRODUCT_TYPE = 0) MEDS ");
            sql.AppendLine("                INNER JOIN (SELECT * FROM PRODUCT WHERE PRODUCT_TYPE = 1) CHEMS ");
            sql.AppendLine("                    ON MEDS.CODE_DCB = CHEMS.CODE_DCB");
            sql.AppendLine("                          WHERE ").Append(sqlWhere);
            List<DataObjectRow> list;
            lock (Caldazo.Psicotropicos.Lib.DataObjects.DatabaseLock.SYNC_ROOT)
            {
                // The list numbers are written into the SQL text, so this query takes no bound
                // arguments.
                list = DataObjectRow.Select(sql.ToString());
            }

            return list;
        }
    }
}
