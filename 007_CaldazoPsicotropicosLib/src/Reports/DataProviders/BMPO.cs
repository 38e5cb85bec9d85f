/*
 * Builds the rows for two BMPO report variants from the database. Both providers read the same
 * five positional parameters through the base class's Retrieve and SplitTo helpers, and both
 * choose the list code the same way. BMPOReportProvider filters a single view by purchase date.
 * BMPOCompleteReportProvider builds a large parameterised query that computes, for each product,
 * its stock at the start and end of the period and its entries, exits and losses within it. Each
 * database call runs under the shared DatabaseLock.SYNC_ROOT, so it is serialised with other code
 * that takes the same lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;


using Caldazo.Psicotropicos.Lib.Reports.DataProviders;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.Reports.DataProviders {
	/// <summary>
	/// ReportDataProvider para o BMPO.
	/// <para>
	/// O primeiro parametro que deve ser passado (getParam(0)) deve ser a data inicial e o segundo
	/// (getParam(1)) a data-limite para buscar as compras.
	/// </para>
	/// </summary>
	public class BMPOReportProvider : ReportDataProviderBase, IReportDataProvider {
		/// <see cref="Caldazo.Psicotropicos.Lib.Reports.DataProviders.IReportDataProvider">
		/// IReportDataProvider</see>
		public List<DataObjectRow> GetData(params string[] parameters) {
			// The defaults span the whole DateTime range. They are passed by ref, so Retrieve can
			// replace them from the parameter at each given index.
			DateTime startDate = DateTime.MinValue;
			DateTime limitDate = DateTime.MaxValue;
			int destinyListType = 0;
			bool reduced = false;
			string listTypes = "";
			// Parameter positions are fixed: 0 start date, 1 limit date, 2 target list code, 3
			// reduced flag, 4 the text of allowed list codes.
			Retrieve(parameters, 0, ref startDate);
			Retrieve(parameters, 1, ref limitDate);
			Retrieve(parameters, 2, ref destinyListType);
			Retrieve(parameters, 3, ref reduced);
			Retrieve(parameters, 4, ref listTypes);
			// SplitTo turns the text of allowed list codes into an int array, and the target list
			// code is checked against that array.
			int[] listsTypes = this.SplitTo<int>(listTypes);

			// The lock surrounds both the list choice and the query, so this query does not run at
			// the same time as other database calls that use the same lock.
			lock (Caldazo.Psicotropicos.Lib.DataObjects.DatabaseLock.SYNC_ROOT)
			{
				// The target code is used only if it appears among the allowed codes; otherwise 99
				// is used. For example, with allowed codes {1, 2}, a target of 2 queries list 2,
				// and a target of 5 queries list 99. An empty allowed set always gives 99.
				int listType = listsTypes.Contains(destinyListType) ? destinyListType : 99;

				// Both date bounds are inclusive, and the rows come back sorted by medicine name.
				return DataObjectRow.Select("SELECT * FROM vw_bmpo WHERE purchase_date >= ? AND purchase_date <= ? AND list = ?" +
				    " ORDER BY medicine_name", startDate, limitDate, listType);
			}
		}
	}

    /// <summary>
    /// Produces one row per medicine product, with movement totals that let the report show stock
    /// at the start and end of the period.
    /// </summary>
    public class BMPOCompleteReportProvider : ReportDataProviderBase, IReportDataProvider
    {
        public List<DataObjectRow> GetData(params string[] parameters)
        {
            DateTime startDate = DateTime.MinValue;
            DateTime limitDate = DateTime.MaxValue;
            int destinyListType = 0;
            bool reduced = false;
            string listTypes = "";
            Retrieve(parameters, 0, ref startDate);
            Retrieve(parameters, 1, ref limitDate);
            Retrieve(parameters, 2, ref destinyListType);
            Retrieve(parameters, 3, ref reduced);
            Retrieve(parameters, 4, ref listTypes);
            int[] listsTypes = this.SplitTo<int>(listTypes);

            // Each args.Add below must follow the order of the '?' placeholders in the SQL
            // appended before it, because the values are bound by position only.
            List<Object> args = new List<Object>();
            StringBuilder sql = new StringBuilder();
            // The outer select works back from prod_length by undoing every movement since
            // startDate to get estoque_inicial, then applies only the in-range movements to get
            // estoque_final. Worked example: prod_length 50, total_purchase 30 (delta 20),
            // total_sell 10 (delta 6), no transfers, total_lost 2 (delta 2). estoque_inicial =
            // 50-30+10+0+2 = 32, and estoque_final = 50-30+20+10-6+0+2-2 = 44, which matches
            // 32+20-6-2.
            sql.Append(@"SELECT 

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
                
                produto,
				prod_length,
                chemistry_name,
                code_dcb,
                medicine_name,
                register_ms,
                manufacture_name
                

            FROM  (");

            // Each column of the inner select is a correlated subquery on prod.id. COALESCE turns
            // a sum over no rows into 0, so the arithmetic in the outer select never meets NULL.
            sql.Append("SELECT    ");
            /*Total Purchase*/

            sql.Append(@"
				COALESCE
                (
                (
                select sum(r.PROD_LENGTH)
                  from (( REL_PURCHASE_MANUFACTURE_GROUP r
                     INNER JOIN PURCHASE p ON(p.ID = r.PURCHASE_ID))
                     INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID))
                      WHERE  mg.product_id=prod.id and p.PURCHASE_DATE >= ?
                ),0
                ) 
				+
				COALESCE
                (
                (
                select sum(rimg.PROD_LENGTH)
                  from (( REL_INVENTORY_MANUFACTURE_GROUP rimg
                     INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
                        INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = rimg.MANUFACTURE_GROUP_ID))
                      WHERE  mg.product_id=prod.id and i.inventory_date >= ? and rimg.prod_length>0
                ),0
                )
	     		as total_purchase,
				");
            // Two placeholders: purchases from startDate onward, plus type-0 inventory lines with
            // a positive quantity from startDate onward, which are counted as entries.
            args.Add(startDate);
            args.Add(startDate);

            /*Delta Purchase*/
            sql.Append(@"
				COALESCE
                (
                (
                select sum(r.PROD_LENGTH)
                  from (( REL_PURCHASE_MANUFACTURE_GROUP r
                     INNER JOIN PURCHASE p ON(p.ID = r.PURCHASE_ID))
                     INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID))
                      WHERE  mg.product_id=prod.id and p.PURCHASE_DATE >= ?  and p.PURCHASE_DATE <= ? 
                ),0
                ) 
				+
				COALESCE
                (
                (
                select sum(rimg.PROD_LENGTH)
                  from (( REL_INVENTORY_MANUFACTURE_GROUP rimg
                     INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
                        INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = rimg.MANUFACTURE_GROUP_ID))
                      WHERE  mg.product_id=prod.id and i.inventory_date >= ? and i.inventory_date <= ? and rimg.prod_length>0
                ),0
                )
	     		as delta_purchase,
				");


            // Four placeholders, as two start/limit pairs: first the purchase date range, then the
            // inventory date range.
            args.Add(startDate);
            args.Add(limitDate);
            args.Add(startDate);
            args.Add(limitDate);

            /*Total Sell*/
            sql.Append(@"
				COALESCE
                (
                (
                select sum(r.PROD_LENGTH)
                  from (( REL_SELL_MANUFACTURE_GROUP r
                     INNER JOIN SELL p ON(p.ID = r.SELL_ID))
                     INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID))
                      WHERE  mg.product_id=prod.id and p.sell_date >= ?
                ),0
                ) 
				-
				COALESCE
                (
                (
                select sum(rimg.PROD_LENGTH)
                  from (( REL_INVENTORY_MANUFACTURE_GROUP rimg
                     INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
                        INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = rimg.MANUFACTURE_GROUP_ID))
                      WHERE  mg.product_id=prod.id and i.inventory_date >= ? and rimg.prod_length < 0
                ),0
                )
				as	total_sell,
				");
            // Negative inventory quantities are subtracted here, so their size adds to the sold
            // total. For example, sales of 10 and an inventory line of -3 give total_sell 13.
            args.Add(startDate);
            args.Add(startDate);


            /*Delta Sell*/
            sql.Append(@"
				COALESCE
                (
                (
                select sum(r.PROD_LENGTH)
                  from (( REL_SELL_MANUFACTURE_GROUP r
                     INNER JOIN SELL p ON(p.ID = r.SELL_ID))
                     INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID))
                      WHERE  mg.product_id=prod.id and p.sell_date >= ?and p.sell_date <= ?
                ),0
                ) 
				-
				COALESCE
                (
                (
                select sum(rimg.PROD_LENGTH)
                  from (( REL_INVENTORY_MANUFACTURE_GROUP rimg
                     INNER JOIN INVENTORY I ON (I.ID = rimg.INVENTORY_ID AND i.inventory_type=0))
                        INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = rimg.MANUFACTURE_GROUP_ID))
                      WHERE  mg.product_id=prod.id and i.inventory_date >= ? and i.inventory_date <= ? and rimg.prod_length < 0
                ),0
                )
				as	delta_sell,
				");

            // Two start/limit pairs again: sale dates first, then inventory dates.
            args.Add(startDate);
            args.Add(limitDate);

            args.Add(startDate);
            args.Add(limitDate);



            /*Total Transfer*/
            sql.Append(@"
				COALESCE
                (
                (
                select sum(r.PROD_LENGTH)
                  from (( REL_TRANSFER_MANUFACTURE_GROUP r
                     INNER JOIN transfer p ON(p.ID = r.transfer_id))
                     INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID))
                      WHERE  mg.product_id=prod.id and p.transfer_date >= ?
                ),0
                ) 
				as total_transfer,
				");
            // Transfers include only transfer records, with no inventory part, so each transfer
            // column needs only its own date placeholders.
            args.Add(startDate);

            /*Delta Transfer*/

            sql.Append(@"
				COALESCE
                (
                (
                select sum(r.PROD_LENGTH)
                  from (( REL_TRANSFER_MANUFACTURE_GROUP r
                     INNER JOIN transfer p ON(p.ID = r.transfer_id))
                     INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID))
                      WHERE  mg.product_id=prod.id and p.transfer_date >= ? and p.transfer_date <= ?
                ),0
                ) 
				as delta_transfer,
				");

            // The start/limit pair for delta_transfer.
            args.Add(startDate);
            args.Add(limitDate);


            /*Total lost*/
            sql.Append(@"
				COALESCE
                (
                (
                select sum(r.PROD_LENGTH)
                  from (( REL_LOST_MANUFACTURE_GROUP r
                     INNER JOIN lost p ON(p.ID = r.lost_id))
                     INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID))
                      WHERE  mg.product_id=prod.id and p.lost_date >= ?
                ),0
                ) 
				 as total_lost,
				");
            // Losses, like transfers, use only their own table.
            args.Add(startDate);

            /*Delta lost*/

            sql.Append(@"
				COALESCE
                (
                (
                select sum(r.PROD_LENGTH)
                  from (( REL_LOST_MANUFACTURE_GROUP r
                     INNER JOIN lost p ON(p.ID = r.lost_id))
                     INNER JOIN MANUFACTURE_GROUP mg ON(mg.ID = r.MANUFACTURE_GROUP_ID))
                      WHERE  mg.product_id=prod.id and p.lost_date >= ? and p.lost_date <= ?
                ),0
                ) 
				as delta_lost,
				");

            // The start/limit pair for delta_lost.
            args.Add(startDate);
            args.Add(limitDate);

            // Joins each product with product_type 0 to the product with product_type 1 that
            // shares its code_dcb, and to its manufacturer. A product with no match in either join
            // is left out.
            sql.Append(
                @"
			    prod.id as produto,
				prod.prod_length,
                prod_dcb.name as chemistry_name,
                prod_dcb.code_dcb as code_dcb,
                prod.name as medicine_name,
                prod.register_ms as register_ms,
                manuf.name as manufacture_name

                FROM  PRODUCT prod inner join product prod_dcb on (prod.CODE_DCB=prod_dcb.code_dcb )
                                   inner join manufacture manuf on (prod.manufacture_id = manuf.id)
                where prod.product_type=0 and prod_dcb.product_type=1 ");

            // The list placeholder comes last in the SQL, so its value is added after all the date
            // arguments.
            sql.Append(" and prod_dcb.list = ? ");
            // The outer filter drops products with zero starting stock and no entries, exits or
            // losses in the period.
            sql.Append(@" order by medicine_name ) 

                WHERE 
                (( prod_length-total_purchase+total_sell+total_transfer+total_lost ) <> 0 ) OR 
                ( delta_purchase <> 0) OR
                (( delta_sell + delta_transfer ) <> 0) OR
                ( delta_lost <> 0)
                ");

            // Uses the same fallback to 99 as BMPOReportProvider when the target code is not among
            // the allowed codes.
            int listType = listsTypes.Contains(destinyListType) ? destinyListType : 99;
            args.Add(listType);

            List<DataObjectRow> list;
            lock (Caldazo.Psicotropicos.Lib.DataObjects.DatabaseLock.SYNC_ROOT)
            {
                // The SQL text has 19 placeholders in total: 2+4+2+4+1+2+1+2 date values and one
                // list code, matching the args count.
                list = DataObjectRow.Select(sql.ToString(), args.ToArray());
            }

            return list;
        }

    }
}
