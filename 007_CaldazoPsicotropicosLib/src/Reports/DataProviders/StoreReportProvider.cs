/*
 * Builds the stock balance report from MANUFACTURE_GROUP rows joined to their product and
 * manufacturer. GetData reads its options from the parameters and picks one of four SQL texts, by
 * product type and by whether batches are grouped per product. It adds optional product class and
 * list filters, runs the query and fills the list display columns. Medicine products take their
 * list from the chemistry product sharing their CODE_DCB; chemistry products use their own LIST.
 * BuildListFilter turns the selected lists into placeholders and arguments.
 */
using System;
using System.Collections.Generic;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    public class StoreReportProvider : IReportDataProvider
    {
        public StoreReportProvider()
        {
        }

        /// <summary>
        /// Parameters are consumed in order through a queue: the first is skipped, then product
        /// type, product class (-1 for any), the selected lists text and the grouping flag. With
        /// fewer than five parameters, Dequeue throws InvalidOperationException.
        /// </summary>
        public List<DataObjectRow> GetData(params string[] parameters)
        {
            var queue = new Queue<string>(parameters);

            queue.Dequeue();
            var intProductType = queue.Dequeue().To<int>();

            var listOption = queue.Dequeue().To<int>();
            var selectedLists = queue.Dequeue();
            var agrupateByNumber = queue.Dequeue().To<bool>();
            var query = "";
            var queryArgs = new List<object>();

            //saldos agrupados
            if (agrupateByNumber)
            {
                // Grouped mode gives one row per product. LIST joins the batch numbers with ', ',
                // quantities are summed and dates take their earliest value. Zero-balance batches
                // are not excluded here, unlike in the ungrouped queries.
                switch (intProductType)
                {
                    case 0:
                        query = @" SELECT
    LIST(MG.""NUMBER"", ', ') AS NUMBER,
    P.ID AS PRODUCT_ID,
    sum(MG.PROD_LENGTH) AS PROD_LENGTH,
    sum(MG.PROD_LENGTH_ANVISA) AS PROD_LENGTH_ANVISA,
    MIN(LAST_VALIDATION_DATE) AS LAST_VALIDATION_DATE,
    MIN(EXPIRATION_DATE) AS EXPIRATION_DATE,
    MIN(MATURITY_DATE) AS MATURITY_DATE,
    MIN(MEDICINE_MEASURE_TYPE) AS MEDICINE_MEASURE_TYPE,
    MIN(P.NAME) AS PRODUCT_NAME,
    MIN(M.NAME) AS MANUFACTURE_NAME,
    MIN(C.LIST) AS LIST
  FROM MANUFACTURE_GROUP MG
    LEFT JOIN PRODUCT P ON (MG.PRODUCT_ID = P.ID)
    LEFT JOIN MANUFACTURE M ON (P.MANUFACTURE_ID = M.ID)
    LEFT JOIN PRODUCT C ON (P.CODE_DCB = C.CODE_DCB AND C.PRODUCT_TYPE = 1)
  WHERE P.PRODUCT_TYPE = 0 ";

                        // Product class is inlined into the SQL; only the list values go through
                        // queryArgs.
                        if (listOption != -1)
                        {
                            query += string.Format(" AND P.PRODUCT_CLASS = {0} ", listOption);
                        }

                        if (!selectedLists.IsEmpty())
                        {
                            // OR C.LIST IS NULL keeps products with no matched list, which are
                            // later shown as having no associated list.
                            query += @" AND (C.LIST IN " + BuildListFilter(selectedLists, queryArgs) + " OR C.LIST IS NULL)";
                        }

                        query += @" GROUP BY P.ID
  ORDER BY PRODUCT_NAME; ";
                        break;
                    case 1:
                        query = @" SELECT
    LIST(MG.""NUMBER"", ', ') AS NUMBER,
    P.ID AS PRODUCT_ID,
    sum(MG.PROD_LENGTH) AS PROD_LENGTH,
    sum(MG.PROD_LENGTH_ANVISA) AS PROD_LENGTH_ANVISA,
    MIN(LAST_VALIDATION_DATE) AS LAST_VALIDATION_DATE,
    MIN(EXPIRATION_DATE) AS EXPIRATION_DATE,
    MIN(MATURITY_DATE) AS MATURITY_DATE,
    MIN(MEDICINE_MEASURE_TYPE) AS MEDICINE_MEASURE_TYPE,
    MIN(P.NAME) AS PRODUCT_NAME,
    MIN(M.NAME) AS MANUFACTURE_NAME,
    MIN(P.LIST) AS LIST
  FROM MANUFACTURE_GROUP MG
    LEFT JOIN PRODUCT P ON (MG.PRODUCT_ID = P.ID)
    LEFT JOIN MANUFACTURE M ON (P.MANUFACTURE_ID = M.ID)
  WHERE P.PRODUCT_TYPE = 1 ";

                        if (listOption != -1)
                        {
                            query += string.Format(" AND P.PRODUCT_CLASS = {0} ", listOption);
                        }

                        if (!selectedLists.IsEmpty())
                        {
                            query += @" AND (P.LIST IN " + BuildListFilter(selectedLists, queryArgs) + " OR P.LIST IS NULL)";
                        }

                        query += @" GROUP BY P.ID
  ORDER BY PRODUCT_NAME; ";
                        break;
                }
            }
            else
            {
                // Ungrouped mode gives one row per batch. It skips batches whose PROD_LENGTH is 0
                // and orders by product name, then list.
                switch (intProductType)
                {
                    case 0:
                        query = @" SELECT
    MG.ID,
    ""NUMBER"",
    PRODUCT_ID,
    MG.PROD_LENGTH,
    MG.PROD_LENGTH_ANVISA,
    LAST_VALIDATION_DATE,
    EXPIRATION_DATE,
    MATURITY_DATE,
    MEDICINE_MEASURE_TYPE,
    P.NAME AS PRODUCT_NAME,
    M.NAME AS MANUFACTURE_NAME,
    C.LIST
  FROM MANUFACTURE_GROUP MG
    LEFT JOIN PRODUCT P ON (MG.PRODUCT_ID = P.ID)
    LEFT JOIN MANUFACTURE M ON (P.MANUFACTURE_ID = M.ID)
    LEFT JOIN PRODUCT C ON (P.CODE_DCB = C.CODE_DCB
                            AND C.PRODUCT_TYPE = 1)
  WHERE P.PRODUCT_TYPE = 0 ";

                        if (listOption != -1)
                        {
                            query += string.Format(" AND P.PRODUCT_CLASS = {0} ", listOption);
                        }

                        if (!selectedLists.IsEmpty())
                        {
                            query += @" AND (C.LIST IN " + BuildListFilter(selectedLists, queryArgs) + " OR C.LIST IS NULL)";
                        }

                        query += @" AND MG.PROD_LENGTH <> 0 " + " ORDER BY P.NAME, C.LIST ";

                        break;
                    case 1:
                        query = @" SELECT
    MG.ID,
    P.NAME AS PRODUCT_NAME,
    ""NUMBER"",
    PRODUCT_ID,
    MG.PROD_LENGTH,
    MG.PROD_LENGTH_ANVISA,
    LAST_VALIDATION_DATE,
    EXPIRATION_DATE,
    MATURITY_DATE,
    MEDICINE_MEASURE_TYPE,
    M.NAME AS MANUFACTURE_NAME,
    P.LIST
  FROM MANUFACTURE_GROUP MG
    LEFT JOIN PRODUCT P ON (MG.PRODUCT_ID = P.ID)
    LEFT JOIN MANUFACTURE M ON (P.MANUFACTURE_ID = M.ID)
  WHERE P.PRODUCT_TYPE = 1 ";

                        if (listOption != -1)
                        {
                            query += string.Format(" AND P.PRODUCT_CLASS = {0} ", listOption);
                        }

                        if (!selectedLists.IsEmpty())
                        {
                            query += @" AND (P.LIST IN " + BuildListFilter(selectedLists, queryArgs) + " OR P.LIST IS NULL)";
                        }

                        query += @" AND MG.PROD_LENGTH <> 0 " + " ORDER BY P.NAME, P.LIST ";

                        break;
                    default:
                        // An unknown product type in ungrouped mode ends here with an exception
                        // naming the value.
                        throw new InvalidOperationException(string.Format("intProductType inválido '{0}'", intProductType));
                }
            }

            // Rows are post-processed inside the lock, so the lock is held until the list columns
            // are filled.
            lock (DatabaseLock.SYNC_ROOT)
            {
                var result = DataObjectRow.Select(query, queryArgs.ToArray());
                foreach (var dataObjectRow in result)
                {
                    if (!selectedLists.IsEmpty())
                    {
                        var list_name = "(Sem Lista Associada)";
                        if (!dataObjectRow["list"].IsDBNull())
                        {
                            list_name = Utils.Constants.LIST_TYPES_CONST.GetNameByValue(dataObjectRow["list"]);
                        }
                        dataObjectRow["list_name"] = list_name;
                    }
                    else
                    {
                        if (agrupateByNumber)
                        {
                            dataObjectRow["number"] = "(Todos)";
                        }
                        dataObjectRow["list_name"] = "(Contém Todas as Listas)";
                        dataObjectRow["list"] = "-1";
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Takes comma-separated text such as ('A1', 'B2'). Surrounding spaces and parentheses are
        /// trimmed, and each value loses its spaces and single quotes before being added to args as
        /// a string; this example returns (?, ?). The values are appended after anything args
        /// already holds, so arguments for earlier placeholders must be added first.
        /// </summary>
        private static string BuildListFilter(string selectedLists, List<object> args)
        {
            var values = selectedLists.Trim().TrimStart('(').TrimEnd(')').Split(',');
            var placeholders = new List<string>();
            foreach (var value in values)
            {
                placeholders.Add("?");
                args.Add(value.Trim().Trim('\''));
            }
            return "(" + string.Join(", ", placeholders.ToArray()) + ")";
        }
    }
}
