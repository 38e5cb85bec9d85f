/*
 * Returns one inventory's rows for one product type. It joins inventory relation rows with
 * manufacture group, product, inventory and manufacture, and orders them by product name. The
 * first parameter is the inventory id and the second the product type. Both are converted to
 * numbers before being appended to the SQL text, and the query runs under the shared database
 * lock.
 */
namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces;
    using Bridevan.Biblioteca.DatabaseLib.DataObject;

    public class InventoryReportProvider : IReportDataProvider
    {
        #region Constructors and Destructors

        public InventoryReportProvider()
        {
        }

        #endregion

        #region Public Methods

        public List<DataObjectRow> GetData(params string[] parameters)
        {
            // Convert.ToInt64 and Convert.ToInt16 throw FormatException on empty or non-numeric
            // text, before any query is built.
            var lngInventoryId = Convert.ToInt64(parameters[0]);
            var shrProductType = Convert.ToInt16(parameters[1]);
            var query = new StringBuilder();

            query.Append(" SELECT ");
            query.Append(" rimg.id as id,");
            query.Append(" i.id as inventory_id,");
            query.Append(" i.inventory_date as inventory_date,");
            query.Append(" p.name as product_name,");
            query.Append(" p.product_type as product_type,");
            query.Append(" mg.number as number,");
            query.Append(" rimg.prod_length as prod_length,");
            query.Append(" rimg.measure_type as measure_type, ");
            query.Append(" m.name as manufacture_name ");
            query.Append(" FROM ");
            query.Append(" rel_inventory_manufacture_group rimg");
            query.Append("         INNER JOIN manufacture_group mg ON (rimg.manufacture_group_id=mg.id ) ");
            query.Append("         INNER JOIN product p ON (mg.product_id=p.id ) ");
            // The join keeps only inventories whose inventory_type is 10 or more, so other
            // inventory ids yield no rows.
            query.Append("         INNER JOIN inventory i ON (rimg.inventory_id=i.id AND i.inventory_type>=10) ");
            query.Append("         INNER JOIN manufacture m ON (p.manufacture_id=m.id ) ");

            query.Append(" WHERE rimg.inventory_id = ").Append(lngInventoryId);
            query.Append(" AND p.product_type = ").Append(shrProductType);
            query.Append(" ORDER BY p.name");

            lock (DatabaseLock.SYNC_ROOT)
            {
                // The query has no placeholders, so an empty argument array is passed.
                return DataObjectRow.Select(query.ToString(), new object[0]);
            }
        }

        #endregion
    }
}
