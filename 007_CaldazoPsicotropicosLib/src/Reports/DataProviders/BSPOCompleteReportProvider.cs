/*
 * Builds a stock balance report for one product list, with one row per product and measure type:
 * opening stock, entries, exits, losses and closing stock over a date range. GetData reads five
 * positional parameters through the base class and runs a single SQL query. The query rebuilds the
 * opening balance by taking the product's prod_length as the quantity after all recorded movements
 * and undoing every movement dated on or after the begin date. A C# pass then drops rows whose
 * four figures are all zero and recomputes the closing stock. It also turns the figures into "n4"
 * strings and the measure code into its description.
 */
using System;
using System.Collections.Generic;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using System.Linq;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders
{
    /// <summary>
    /// Retrieve and SplitTo come from ReportDataProviderBase. The class has no fields of its own,
    /// so each GetData call depends only on its parameters and the database.
    /// </summary>
    public class BSPOCompleteReportProvider : ReportDataProviderBase, IReportDataProvider
    {




        /// <summary>
        /// Parameters by position: 0 is the begin date, 1 the end date, 2 the list number, 3 a flag
        /// read into returnLostObs, and 4 the tracked list numbers. Returns a new list holding only
        /// the kept rows. Their figure columns already hold display strings rather than numbers.
        /// </summary>
        public List<DataObjectRow> GetData(params string[] parameters)
        {

            // These defaults stand unless Retrieve assigns a value through its ref argument. With
            // them the range covers every date.
            var xBeginDate = DateTime.MinValue;
            var xEndDate = DateTime.MaxValue;
            var list = 0;
            var returnLostObs = false;
            var productListTrack = "";


            // Each index reads one caller-supplied position into the variable of the matching
            // type, so callers must keep the same order.
            this.Retrieve(parameters, 0, ref xBeginDate);
            this.Retrieve(parameters, 1, ref xEndDate);
            this.Retrieve(parameters, 2, ref list);
            this.Retrieve(parameters, 3, ref returnLostObs);
            this.Retrieve(parameters, 4, ref productListTrack);

            // The tracked list numbers decide whether the requested list number is accepted.
            var productListTrackArray = SplitTo<int>(productListTrack);
            
            // A list number not found among the tracked values is replaced by 99, and the query
            // then filters on prod.list = 99. For example, list 2 with tracked values 1 and 3
            // becomes 99, while list 3 stays 3.
            list = productListTrackArray.Contains(list) ? list : 99;
            
            List<DataObjectRow> list2;

            // The ? placeholders are positional. The arguments after the SQL give 18 dates in the
            // order the subqueries appear, followed by the list number: begin alone for each
            // total_* subquery, and begin then end for each delta_* subquery. Editing a subquery
            // therefore means editing that argument list in step. Holding DatabaseLock.SYNC_ROOT
            // keeps the query from running alongside other code that takes the same lock.
            lock (DatabaseLock.SYNC_ROOT)
            {
                // The inner query gives one row per product and measure type among products with
                // product_type 1 on the chosen list. Each figure is a correlated subquery on
                // mg.product_id and measure_type, wrapped in COALESCE so that no movements yields
                // 0. total_* sums movements from the begin date onward; delta_* sums those between
                // begin and end inclusive. Purchases add positive inventory adjustments
                // (inventory_type 0), sells subtract negative ones, and sell quantities are
                // PROD_LENGTH times sub_length under NUMERIC casts. The outer WHERE drops rows
                // whose opening, entries, exits and losses are all zero.
                list2 = DataObjectRow.Select(@"SELECT 
                                    ( prod_length-total_purchase+delta_purchase+total_sell-delta_sell+total_transfer-delta_transfer+total_lost-delta_lost ) as estoque_final,
                                    ( prod_length-total_purchase+total_sell+total_transfer+total_lost ) as estoque_inicial,
                                    delta_purchase as  entradas,
                                    ( delta_sell + delta_transfer ) as saidas,
                                    delta_lost as perdas,
                                    total_purchase,
                                    delta_purchase,
                                    total_sell,
                                    delta_sell,
                                    total_transfer,
                                    delta_transfer,
                                    total_lost,
                                    delta_lost,
                                    prod_length,
                                    chemistry_name,
                                    code_dcb,
                                    measure_type

                                    FROM  (
                                    SELECT  
                                    COALESCE
                                    (
                                    (
                                    select sum(r.PROD_LENGTH)
                                    from (( REL_PURCHASE_MANUFACTURE_GROUP r
                                    INNER JOIN PURCHASE p ON(p.ID = r.PURCHASE_ID))
                                    INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID)
                                    INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc ON(mg.ID = mgc.MANUFACTURE_GROUP_ID))
                                    WHERE  mg.product_id=prod.id and mgc.measure_type = prod_mgc.measure_type and p.PURCHASE_DATE >=  ? 
                                    ),0
                                    ) 
                                    +
                                    COALESCE
                                    (
                                    (
                                    select sum(rimg.PROD_LENGTH)
                                    from (( REL_INVENTORY_MANUFACTURE_GROUP rimg
                                    INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
                                    INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = rimg.MANUFACTURE_GROUP_ID)
                                    INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc ON(mg.ID = mgc.MANUFACTURE_GROUP_ID))
                                    WHERE  mg.product_id=prod.id and mgc.measure_type = prod_mgc.measure_type and i.inventory_date >= ? and rimg.prod_length>0
                                    ),0
                                    )
                                    as total_purchase,
                                    COALESCE
                                    (
                                    (
                                    select sum(r.PROD_LENGTH)
                                    from (( REL_PURCHASE_MANUFACTURE_GROUP r
                                    INNER JOIN PURCHASE p ON(p.ID = r.PURCHASE_ID))
                                    INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID)
                                    INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc ON(mg.ID = mgc.MANUFACTURE_GROUP_ID))
                                    WHERE  mg.product_id=prod.id and mgc.measure_type = prod_mgc.measure_type and p.PURCHASE_DATE >= ? and p.PURCHASE_DATE <= ? 
                                    ),0
                                    ) 
                                    +
                                    COALESCE
                                    (
                                    (
                                    select sum(rimg.PROD_LENGTH)
                                    from (( REL_INVENTORY_MANUFACTURE_GROUP rimg
                                    INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
                                    INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = rimg.MANUFACTURE_GROUP_ID)
                                    INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc ON(mg.ID = mgc.MANUFACTURE_GROUP_ID))
                                    WHERE  mg.product_id=prod.id and mgc.measure_type = prod_mgc.measure_type and i.inventory_date >= ? and i.inventory_date <= ? and rimg.prod_length>0
                                    ),0
                                    )
                                    as delta_purchase,
                                    COALESCE
                                    (
                                    (
                                    select CAST(sum(CAST(r.PROD_LENGTH AS NUMERIC(18,7))*CAST(r.sub_length AS NUMERIC(18,7))) AS NUMERIC(18,9))
                                    from (( REL_SELL_MANUFACTURE_GROUP r
                                    INNER JOIN SELL p ON(p.ID = r.SELL_ID))
                                    INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID)
                                    INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc ON(mg.ID = mgc.MANUFACTURE_GROUP_ID))
                                    WHERE  mg.product_id=prod.id and mgc.measure_type = prod_mgc.measure_type and p.sell_date >= ?
                                    ),0
                                    ) 
                                    -
                                    COALESCE
                                    (
                                    (
                                    select sum(rimg.PROD_LENGTH)
                                    from (( REL_INVENTORY_MANUFACTURE_GROUP rimg
                                    INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
                                    INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = rimg.MANUFACTURE_GROUP_ID)
                                    INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc ON(mg.ID = mgc.MANUFACTURE_GROUP_ID))
                                    WHERE  mg.product_id=prod.id and mgc.measure_type = prod_mgc.measure_type and i.inventory_date >= ? and rimg.prod_length < 0
                                    ),0
                                    )
                                    as	total_sell,
                                    COALESCE
                                    (
                                    (
                                    select CAST(sum(CAST(r.PROD_LENGTH AS NUMERIC(18,7))*CAST(r.sub_length AS NUMERIC(18,7))) AS NUMERIC(18,9))
                                    from (( REL_SELL_MANUFACTURE_GROUP r
                                    INNER JOIN SELL p ON(p.ID = r.SELL_ID))
                                    INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID)
                                    INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc ON(mg.ID = mgc.MANUFACTURE_GROUP_ID))
                                    WHERE  mg.product_id=prod.id and mgc.measure_type = prod_mgc.measure_type and p.sell_date >= ? and p.sell_date <= ?
                                    ),0
                                    ) 
                                    -
                                    COALESCE
                                    (
                                    (
                                    select sum(rimg.PROD_LENGTH)
                                    from (( REL_INVENTORY_MANUFACTURE_GROUP rimg
                                    INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
                                    INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = rimg.MANUFACTURE_GROUP_ID)
                                    INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc ON(mg.ID = mgc.MANUFACTURE_GROUP_ID))
                                    WHERE  mg.product_id=prod.id and mgc.measure_type = prod_mgc.measure_type and i.inventory_date >= ? and i.inventory_date <= ? and rimg.prod_length < 0
                                    ),0
                                    )
                                    as	delta_sell,
                                    COALESCE
                                    (
                                    (
                                    select sum(r.PROD_LENGTH)
                                    from (( REL_TRANSFER_MANUFACTURE_GROUP r
                                    INNER JOIN transfer p ON(p.ID = r.transfer_id))
                                    INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID)
                                    INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc ON(mg.ID = mgc.MANUFACTURE_GROUP_ID))
                                    WHERE  mg.product_id=prod.id and mgc.measure_type = prod_mgc.measure_type and p.transfer_date >= ?
                                    ),0
                                    ) 
                                    as total_transfer,
                                    COALESCE
                                    (
                                    (
                                    select sum(r.PROD_LENGTH)
                                    from (( REL_TRANSFER_MANUFACTURE_GROUP r
                                    INNER JOIN transfer p ON(p.ID = r.transfer_id))
                                    INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID)
                                    INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc ON(mg.ID = mgc.MANUFACTURE_GROUP_ID))
                                    WHERE  mg.product_id=prod.id and mgc.measure_type = prod_mgc.measure_type  and p.transfer_date >= ? and p.transfer_date <= ?
                                    ),0
                                    ) 
                                    as delta_transfer,
                                    COALESCE
                                    (
                                    (
                                    select sum(r.PROD_LENGTH)
                                    from (( REL_LOST_MANUFACTURE_GROUP r
                                    INNER JOIN lost p ON(p.ID = r.lost_id))
                                    INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID)
                                    INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc ON(mg.ID = mgc.MANUFACTURE_GROUP_ID))
                                    WHERE  mg.product_id=prod.id and mgc.measure_type = prod_mgc.measure_type and p.lost_date >= ?
                                    ),0
                                    ) 
                                    as total_lost,
                                    COALESCE
                                    (
                                    (
                                    select sum(r.PROD_LENGTH)
                                    from (( REL_LOST_MANUFACTURE_GROUP r
                                    INNER JOIN lost p ON(p.ID = r.lost_id))
                                    INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID)
                                    INNER JOIN MANUFACTURE_GROUP_CHEMISTRY mgc ON(mg.ID = mgc.MANUFACTURE_GROUP_ID))
                                    WHERE  mg.product_id=prod.id and mgc.measure_type = prod_mgc.measure_type and   p.lost_date >= ? and p.lost_date <= ?
                                    ),0
                                    ) 
                                    as delta_lost,
                                    prod.prod_length,
                                    prod.name as chemistry_name,
                                    prod.code_dcb as code_dcb,
                                    prod_mgc.measure_type

                                    FROM  

                                    (
                                    ( 
                                    PRODUCT prod inner join manufacture_group prod_mg on (prod.id=prod_mg.product_id ) )
                                                 inner join manufacture_group_chemistry prod_mgc on (prod_mgc.manufacture_group_id=prod_mg.id))
                                    where prod.product_type = 1 AND prod.list = ? 
                                    group by prod.id,
                                             prod.prod_length,
                                             prod.name,
                                             prod.code_dcb,
                                             prod_mgc.measure_type
                                    order by chemistry_name
                                            )


                                    WHERE
                                    (( prod_length-total_purchase+total_sell+total_transfer+total_lost ) <> 0 ) OR 
                                    ( delta_purchase <> 0) OR
                                    (( delta_sell + delta_transfer ) <> 0) OR
                                    ( delta_lost <> 0)



",
                    xBeginDate, xBeginDate,
                    xBeginDate,
                    xEndDate, xBeginDate,
                    xEndDate,
                    xBeginDate,
                    xBeginDate,
                    xBeginDate,
                    xEndDate,
                    xBeginDate,
                    xEndDate,
                    xBeginDate,
                    xBeginDate,
                    xEndDate,
                    xBeginDate,
                    xBeginDate,
                    xEndDate,
                    list);
            }
            ;

            // Kept rows go into a separate list; list2 is only read while it is enumerated.
            var returnList = new List<DataObjectRow>();

            // Each row is one product and measure type, in the order the query returned them.
            foreach (var row in list2)
            {

                // The SQL opening stock is prod_length - total_purchase + total_sell +
                // total_transfer + total_lost. With prod_length 100, total_purchase 30, total_sell
                // 20 and total_lost 5, that gives 95. A row is kept when any of the four figures,
                // read back as doubles, is non-zero. This repeats the SQL filter.
                if ((Convert.ToDouble(row["entradas"]) != 0)
                    || (Convert.ToDouble(row["estoque_inicial"]) != 0)
                    || (Convert.ToDouble(row["saidas"]) != 0)
                    || (Convert.ToDouble(row["perdas"]) != 0))
                {
                    
                    // Closing stock is recomputed before the other columns become strings, so it
                    // uses their raw values: opening 95, entries 10, exits 15 and losses 5 give
                    // 85. The result replaces the estoque_final computed by SQL. "n4" gives four
                    // decimals with group separators in the current culture.
                    row["estoque_final"] = (Convert.ToDouble(row["estoque_inicial"]) + Convert.ToDouble(row["entradas"]) - Convert.ToDouble(row["saidas"]) - Convert.ToDouble(row["perdas"])).ToString("n4");


                    // From here on these columns hold strings. Each line converts its own column
                    // before overwriting it, so later readers get formatted text, not numbers.
                    row["entradas"] = Convert.ToDouble(row["entradas"]).ToString("n4");
                    row["saidas"] = Convert.ToDouble(row["saidas"]).ToString("n4");
                    row["perdas"] = Convert.ToDouble(row["perdas"]).ToString("n4");
                    row["estoque_inicial"] = Convert.ToDouble(row["estoque_inicial"]).ToString("n4");
                    // measure_type arrives as a numeric code. To<short> converts it, and the cast
                    // to ChemistryMeasureUnit lets GetDescription supply the text that overwrites
                    // the code in the same column.
                    var row_measure_type = (ChemistryMeasureUnit)row["measure_type"].To<short>();
                    row["measure_type"] = row_measure_type.GetDescription();
                    returnList.Add(row);
                }
            }	

             // Rows with all four figures zero are absent. When nothing qualifies, the list is
             // empty, not null.
             return returnList;
          
        }



    }
}
