/*
 * Loads the inventory items of the context's period that have no justification. Each item is
 * joined with its inventory, lot and product so a validator can report it by name. Initialize must
 * run before ItemsWithoutJustify is read, because the list stays null until then.
 */
using System;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Covisa
{
    /// <summary>
    /// The inventory and adjustment items of the period that have no justification.
    /// </summary>
    public class CovisaContext : ContextBase
    {
        public CovisaContext(DateTime startDate, DateTime endDate, IWriteableView writeableView)
            : base(startDate, endDate, writeableView)
        {
        }

        public List<DataObjectRow> ItemsWithoutJustify { get; private set; }

        public void Initialize()
        {
            // BETWEEN includes both StartDate and EndDate. A JUSTIFY that is null, or empty after
            // TRIM (for example, only spaces), counts as missing. Each row also carries the two
            // lengths that the validator compares.
            ItemsWithoutJustify = DataObjectRow.Select(
                "SELECT RIMG.ID, RIMG.PROD_LENGTH, RIMG.STOCK_LENGTH, INVENTORY.INVENTORY_TYPE, INVENTORY.INVENTORY_DATE, " +
                "PRODUCT.NAME AS PRODUCT_NAME, MANUFACTURE_GROUP.NUMBER AS MANUFACTURE_GROUP_NUMBER " +
                "FROM REL_INVENTORY_MANUFACTURE_GROUP RIMG " +
                "INNER JOIN INVENTORY ON INVENTORY.ID = RIMG.INVENTORY_ID " +
                "INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = RIMG.MANUFACTURE_GROUP_ID " +
                "INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID " +
                "WHERE INVENTORY.INVENTORY_DATE BETWEEN ? AND ? AND (RIMG.JUSTIFY IS NULL OR TRIM(RIMG.JUSTIFY) = '')",
                StartDate, EndDate);
        }
    }
}
