/*
 * Maps one row of REL_PURCHASE_MANUFACTURE_GROUP, which links a purchase to a manufacture group
 * with its quantities, and offers static queries over that table. The typed properties read and
 * write column values through the base indexer. The constructors, CreateNew, the key lists and the
 * static Insert, Update, Delete and SelectAll methods all work through the PsicoDataObject base.
 * The report queries build joined SQL, run it while holding DatabaseLock.SYNC_ROOT, and return a
 * DataObjectRow or DataSet. SelectAndLoad and SelectChemistry can also copy the row into a passed
 * object. SelectLength and SelectLengthDate total quantities over date ranges, and
 * UpdateStockLength writes one column directly.
 */
using Caldazo.Psicotropicos.Lib.Utils;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Text;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Defines a relation between the purchased product and its manufacture group
    /// </summary>
    [DataObject]
    public class RelPurchaseManufactureGroup : PsicoDataObject
    {
        #region "Constructors"

        /// <summary>
        /// Binds the object to the REL_PURCHASE_MANUFACTURE_GROUP table through the base
        /// constructor; CreateNew and every static method that needs an instance start from one
        /// made here.
        /// </summary>
        public RelPurchaseManufactureGroup()
            : base("REL_PURCHASE_MANUFACTURE_GROUP")
        {
        }

        public RelPurchaseManufactureGroup(long lngID)
            :
            this()
        {
            // Chains to the parameterless constructor first so the table binding exists before the
            // select for the row whose id equals lngID runs.
            SelectInternal(String.Format(
                "SELECT * FROM rel_purchase_manufacture_group where id={0}", lngID));
        }
        #endregion
        #region "Getters & Setters"

        public long Id
        {
            // Convert.ToInt64 accepts any numeric type the provider returns for the column, but a
            // DBNull value makes it throw InvalidCastException.
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        public long PurchaseId
        {
            get { return Convert.ToInt64(this["PURCHASE_ID"]); }
            set { this["PURCHASE_ID"] = value; }
        }

        public long ManufactureGroupId
        {
            get { return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]); }
            set { this["MANUFACTURE_GROUP_ID"] = value; }
        }

        public Decimal ProductLength
        {
            // PROD_LENGTH is the quantity that SelectLength and SelectLengthDate total for
            // purchases.
            get { return Convert.ToDecimal(this["PROD_LENGTH"]); }
            set { this["PROD_LENGTH"] = value; }
        }

        /// <summary>
        /// SelectAndLoad and SelectChemistry store 0 here when the column is NULL.
        /// </summary>
        public Int64 MeasureType
        {
            get { return Convert.ToInt64(this["MEASURE_TYPE"]); }
            set { this["MEASURE_TYPE"] = value; }
        }

        public Decimal StockLength {
            // UpdateStockLength can change this column in the database without going through this
            // property.
            get { return Convert.ToDecimal(this["STOCK_LENGTH"]); }
            set { this["STOCK_LENGTH"] = value; }
        }

        public long? CorrectionID
        {
            // Unlike the other getters, DBNull maps to null here. A non-null value is unboxed with
            // a cast, so it must come back boxed as a long; a boxed int or decimal would throw
            // InvalidCastException.
            get { return (Convert.IsDBNull(this["CORRECTION_ID"])) ? (long?)null : (long?)this["CORRECTION_ID"]; }
            set { this["CORRECTION_ID"] = value; }
        }

        public bool Previous
        {
            // Convert.ToBoolean takes either a boolean or a numeric value, and any nonzero number
            // reads as true.
            get { return Convert.ToBoolean(this["PREVIOUS"]); }
            set { this["PREVIOUS"] = value; }
        }

        /// <summary>
        /// OPERATION_ID is the filter column used by SelectAllByOperationId.
        /// </summary>
        public Int64 OperationId
        {
            get { return Convert.ToInt64(this["OPERATION_ID"]); }
            set { this["OPERATION_ID"] = value; }
        }

        #endregion

        #region "Data Layer"

        /// <summary>
        /// Possibilita o acesso somente leitura as colunas da tabela.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            // Lists id as read-only to the base class; every other mapped column stays writable.
            get { return new[] { "id" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            // id alone is the primary key, which matches the where clauses of the id constructor
            // and UpdateStockLength.
            get { return new[] { "id" }; }
        }

        /// <summary>
        /// Creates a new object.
        /// </summary>
        public override DataObject CreateNew()
        {
            // Factory override, so base-class code that builds new objects gets this type rather
            // than a plain DataObject.
            return new RelPurchaseManufactureGroup();
        }

        /// <summary>
        /// Retorna a compra deste produto.
        /// </summary>
        public Purchase GetPurchase()
        {
            // Each call constructs a new Purchase for the current PurchaseId and nothing is
            // cached, so repeated calls construct it again.
            return new Purchase(this.PurchaseId);
        }

        #endregion

        #region "Database Logic"

        /// <summary>
        /// The DataObjectMethod attributes let designer tools such as ObjectDataSource offer these
        /// methods as the select, insert, update and delete operations.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelPurchaseManufactureGroup> SelectAll()
        {
            // A throwaway instance supplies the table binding, and SelectInternal fills the empty
            // list passed in. The cast then recovers the list's element type.
            return new RelPurchaseManufactureGroup().SelectInternal(
               new List<RelPurchaseManufactureGroup>(), "select * from REL_PURCHASE_MANUFACTURE_GROUP") as List<RelPurchaseManufactureGroup>;
        }

        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<RelPurchaseManufactureGroup> SelectAllByOperationId(long operationId)
        {
            // Same pattern as SelectAll, limited to rows whose OPERATION_ID equals operationId.
            // The long is formatted into the text as plain digits.
            return new RelPurchaseManufactureGroup().SelectInternal(
               new List<RelPurchaseManufactureGroup>(), String.Format("select * from REL_PURCHASE_MANUFACTURE_GROUP where OPERATION_ID = {0}", operationId)) as List<RelPurchaseManufactureGroup>;
        }

        [DataObjectMethod(DataObjectMethodType.Insert)]
        public static RelPurchaseManufactureGroup Insert(RelPurchaseManufactureGroup r)
        {
            // Delegates to the instance Insert and casts the DataObject it returns back to this
            // type.
            return (RelPurchaseManufactureGroup) r.Insert();
        }

        [DataObjectMethod(DataObjectMethodType.Update)]
        public static RelPurchaseManufactureGroup Update(RelPurchaseManufactureGroup r)
        {
            // Delegates to the instance Update and casts its result back, as Insert does.
            return (RelPurchaseManufactureGroup) r.Update();
        }

        [DataObjectMethod(DataObjectMethodType.Delete)] 
        public static void Delete(RelPurchaseManufactureGroup r)
        {
            // Delegates to the instance Delete on the given object.
            r.Delete();
        }

        /// <summary>
        /// Method that from the manufacture group, check which is the supplier.
        /// </summary>
        /// <param name="lngManufactureGroup">the ID from the selected manufacture group.</param>
        /// <returns> selected company </returns>
        public static System.Data.DataSet SelectOriginCompany(long lngManufactureGroup, string filter)
        {
            // Walks from the relation rows of one manufacture group through purchase and ticket
            // sale to the ticket sale's origin company. It yields one name and cnpj pair per
            // relation row, and duplicates are not removed. The LEFT JOIN keeps rows with no
            // origin company, giving null name and cnpj. Product is inner-joined, so a group whose
            // product row is missing returns nothing.
            StringBuilder sbdSQL = new StringBuilder();
            sbdSQL.Append(" SELECT ");
            sbdSQL.Append(" c.name as name,");
            sbdSQL.Append(" c.cnpj as cnpj");
            sbdSQL.Append(" FROM ");
            sbdSQL.Append(" rel_purchase_manufacture_group rpmg  ");
            sbdSQL.Append("         INNER JOIN purchase p ON (rpmg.purchase_id=p.id ) ");
            sbdSQL.Append("         INNER JOIN ticket_sale ts  ON (p.ticket_sale_id=ts.id ) ");
            sbdSQL.Append("         INNER JOIN manufacture_group mg ON (rpmg.manufacture_group_id=mg.id ) ");
            sbdSQL.Append("         INNER JOIN product prod ON (mg.product_id=prod.id ) ");
            sbdSQL.Append("         LEFT JOIN company c ON (ts.origin_company_id=c.id ) ");
            sbdSQL.Append(" WHERE mg.id = ").Append(lngManufactureGroup);

            // A null or empty filter leaves the query unfiltered. Otherwise SQLFormat.SuperLike
            // builds a condition on c.name from the filter text.
            if (!String.IsNullOrEmpty(filter))
            {
                sbdSQL.Append("AND ");
                sbdSQL.Append(SQLFormat.SuperLike("c.name", filter, SQLFormat.EnumSQLLogic.AND));
            }

            try
            {
                // The report queries and UpdateStockLength hold DatabaseLock.SYNC_ROOT while they
                // run, so only one of them reaches DataObjectRow at a time among threads sharing
                // that lock.
                lock (DatabaseLock.SYNC_ROOT)
                {
                    return DataObjectRow.DataSource(sbdSQL.ToString());
                }
            }
            catch (Exception eX)
            {
                throw eX;
            }
        }

        public static DataObjectRow Select(long lngPurchaseMAnufactureGroupID)
        {
            // Runs the same query as SelectAndLoad but copies nothing into an object.
            return SelectAndLoad(lngPurchaseMAnufactureGroupID, null);
        }



        public static DataObjectRow SelectAndLoad(long lngPurchaseMAnufactureGroupID, RelPurchaseManufactureGroup objRelPurchaseManufactureGroup)
        {
            // Builds one detail row for a relation id from ticket sale, manufacture group,
            // supplier, all relation columns, purchase date and the product name from
            // vw_product_manufacture. It also returns the name, code and list of the product of
            // type 1 whose code_dcb matches. The inner joins mean a relation with no matching
            // purchase, ticket sale, group, product view row or manufacture yields no row.
            StringBuilder sbdSQL = new StringBuilder();
            sbdSQL.Append(" SELECT ");
            sbdSQL.Append(" ts.id as ticket_sale_id, ts.serial_number, ts.number as ticket_sale_number, ts.ticket_date as ticket_sale_date,");
            sbdSQL.Append(" mg.number as manufacture_group_number, mg.product_id,");
            sbdSQL.Append(" mg.maturity_date as maturity_date,mg.id as manufacture_group_id, ");
            sbdSQL.Append(" c.name as supplier_name,c.id as supplier_id,");
            sbdSQL.Append(" rpmg.*, p.purchase_date, ");
            sbdSQL.Append(" prod.full_name as product_name,prod_dcb.name as dcb_name,prod_dcb.code_dcb,prod_dcb.list ");
            sbdSQL.Append(" FROM ");
            sbdSQL.Append(" rel_purchase_manufacture_group rpmg  ");
            sbdSQL.Append("         INNER JOIN purchase p ON (rpmg.purchase_id=p.id ) ");
            sbdSQL.Append("         INNER JOIN ticket_sale ts  ON (p.ticket_sale_id=ts.id ) ");
            sbdSQL.Append("         INNER JOIN manufacture_group mg ON (rpmg.manufacture_group_id=mg.id ) ");
            sbdSQL.Append("         INNER JOIN vw_product_manufacture prod ON (mg.product_id=prod.product_id ) ");
            sbdSQL.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
            sbdSQL.Append("         LEFT JOIN company c ON (ts.origin_company_id=c.id ) ");
            sbdSQL.Append("         LEFT JOIN product prod_dcb ON (prod.code_dcb=prod_dcb.code_dcb and prod_dcb.product_type=1 ) ");
            sbdSQL.Append(" WHERE rpmg.id = ").Append(lngPurchaseMAnufactureGroupID);

            DataObjectRow drwPurchaseMAnufactureGroup;

            lock (DatabaseLock.SYNC_ROOT)
            {
                drwPurchaseMAnufactureGroup = DataObjectRow.SelectSingle(sbdSQL.ToString());
            }
            // When an object is passed, the selected row is copied into it column by column, which
            // gives a loaded object without using the id constructor. Select passes null and skips
            // this step.
            if (objRelPurchaseManufactureGroup != null)
            {
                // id, manufacture_group_id, prod_length and purchase_id are unboxed directly, so
                // the provider must return Int64 and Decimal for them, and a NULL in any of them
                // throws InvalidCastException.
                objRelPurchaseManufactureGroup.Id = (Int64)drwPurchaseMAnufactureGroup["id"];
                // A NULL correction_id stays null, so a later Update writes NULL back.
                objRelPurchaseManufactureGroup.CorrectionID = (drwPurchaseMAnufactureGroup["correction_id"] == DBNull.Value ? (Int64?)null : (Int64)drwPurchaseMAnufactureGroup["correction_id"]);
                objRelPurchaseManufactureGroup.ManufactureGroupId = (Int64)drwPurchaseMAnufactureGroup["manufacture_group_id"];
                // A NULL measure_type becomes 0 and a NULL previous becomes false. Convert.ToInt64
                // also accepts other integer column types.
                objRelPurchaseManufactureGroup.MeasureType = (drwPurchaseMAnufactureGroup["measure_type"] == DBNull.Value ? 0 : Convert.ToInt64(drwPurchaseMAnufactureGroup["measure_type"]));
                objRelPurchaseManufactureGroup.Previous = (drwPurchaseMAnufactureGroup["previous"] != DBNull.Value && Convert.ToBoolean(drwPurchaseMAnufactureGroup["previous"]));
                objRelPurchaseManufactureGroup.ProductLength = (Decimal)drwPurchaseMAnufactureGroup["prod_length"];
                objRelPurchaseManufactureGroup.PurchaseId = (Int64)drwPurchaseMAnufactureGroup["purchase_id"];
                // A NULL stock_length becomes 0. OperationId is not copied, so the passed object
                // keeps its own value for it.
                objRelPurchaseManufactureGroup.StockLength = (drwPurchaseMAnufactureGroup["stock_length"] == DBNull.Value ? 0 : (Decimal)drwPurchaseMAnufactureGroup["stock_length"]);
            }

            // The row is returned whether or not an object was loaded, so callers can read the
            // joined report columns.
            return drwPurchaseMAnufactureGroup;
        }

        public static DataObjectRow SelectChemistry(long lngPurchaseMAnufactureGroupID, RelPurchaseManufactureGroup objRelPurchaseManufactureGroup)
        {
            // Variant of SelectAndLoad for chemistry products. It reads the product from
            // VW_PROD_CHEMISTRY_MANUFACTURE, has no DCB columns, and adds measure_type from
            // manufacture_group_chemistry, which the LEFT JOIN leaves NULL when the group has no
            // chemistry row.
            StringBuilder sbdSQL = new StringBuilder();
            sbdSQL.Append(" SELECT ");
            sbdSQL.Append(" ts.id as ticket_sale_id, ts.serial_number, ts.number as ticket_sale_number, ts.ticket_date as ticket_sale_date,");
            sbdSQL.Append(" mg.number as manufacture_group_number, mg.product_id, ");
            sbdSQL.Append(" mg.maturity_date as maturity_date, mg.id as manufacture_group_id, ");
            sbdSQL.Append(" c.name as supplier_name, c.id as supplier_id, ");
            sbdSQL.Append(" rpmg.*, p.purchase_date, ");
            sbdSQL.Append(" prod.full_name as product_name, ");
            sbdSQL.Append(" mgc.measure_type ");
            sbdSQL.Append(" FROM ");
            sbdSQL.Append(" rel_purchase_manufacture_group rpmg  ");
            sbdSQL.Append("         INNER JOIN purchase p ON (rpmg.purchase_id=p.id ) ");
            sbdSQL.Append("         INNER JOIN ticket_sale ts  ON (p.ticket_sale_id=ts.id ) ");
            sbdSQL.Append("         INNER JOIN manufacture_group mg ON (rpmg.manufacture_group_id=mg.id ) ");
            sbdSQL.Append("         INNER JOIN VW_PROD_CHEMISTRY_MANUFACTURE prod ON (mg.product_id=prod.product_id ) ");
            sbdSQL.Append("         INNER JOIN manufacture m ON (prod.manufacture_id=m.id ) ");
            sbdSQL.Append("         LEFT JOIN company c ON (ts.origin_company_id=c.id ) ");
            sbdSQL.Append("         LEFT JOIN manufacture_group_chemistry mgc  ON (mg.id=mgc.manufacture_group_id ) ");
            sbdSQL.Append(" WHERE rpmg.id = ").Append(lngPurchaseMAnufactureGroupID);

            DataObjectRow drwPurchaseMAnufactureGroup;

            lock (DatabaseLock.SYNC_ROOT)
            {
                drwPurchaseMAnufactureGroup = DataObjectRow.SelectSingle(sbdSQL.ToString());
            }
            if (objRelPurchaseManufactureGroup != null)
            {
                objRelPurchaseManufactureGroup.Id = (Int64)drwPurchaseMAnufactureGroup["id"];
                // As in SelectAndLoad, a NULL correction_id stays null. Previous is not loaded here
                // and keeps its current value.
                objRelPurchaseManufactureGroup.CorrectionID = (drwPurchaseMAnufactureGroup["correction_id"] == DBNull.Value ? (Int64?)null : (Int64)drwPurchaseMAnufactureGroup["correction_id"]);
                objRelPurchaseManufactureGroup.ManufactureGroupId = (Int64)drwPurchaseMAnufactureGroup["manufacture_group_id"];
                objRelPurchaseManufactureGroup.MeasureType = (drwPurchaseMAnufactureGroup["measure_type"] == DBNull.Value ? 0 : Convert.ToInt64(drwPurchaseMAnufactureGroup["measure_type"]));
                objRelPurchaseManufactureGroup.ProductLength = (Decimal)drwPurchaseMAnufactureGroup["prod_length"];
                objRelPurchaseManufactureGroup.PurchaseId = (Int64)drwPurchaseMAnufactureGroup["purchase_id"];
                // OperationId is left untouched here as well.
                objRelPurchaseManufactureGroup.StockLength = (drwPurchaseMAnufactureGroup["stock_length"] == DBNull.Value ? 0 : (Decimal)drwPurchaseMAnufactureGroup["stock_length"]);
            }

            return drwPurchaseMAnufactureGroup;
        }

        public static DataObjectRow SelectLength(long lngManufactureGroupID, DateTime dtDate)
        {
            // Totals prod_length over one manufacture group's relation rows that have no
            // correction and whose purchase date is strictly after dtDate, which binds to the
            // single placeholder. For example, purchases of 10 and 5 after the date and 3 on the
            // date give 15. SUM over no rows gives NULL, so product_length can be DBNull.
            StringBuilder sbdSQL = new StringBuilder();
            sbdSQL.Append(" SELECT SUM(rpmg.prod_length) as product_length");
            sbdSQL.Append(" FROM ");
            sbdSQL.Append(" rel_purchase_manufacture_group rpmg  ");
            sbdSQL.Append(" INNER JOIN purchase p ON (rpmg.purchase_id=p.id ) ");
            sbdSQL.Append(" WHERE (rpmg.manufacture_group_id = "+ lngManufactureGroupID );
            sbdSQL.Append(") AND (rpmg.correction_id is null");
            sbdSQL.Append(") AND (p.purchase_date > ?");
            sbdSQL.Append(")");

            try
            {
                lock (DatabaseLock.SYNC_ROOT)
                {
                    return DataObjectRow.SelectSingle(sbdSQL.ToString(), dtDate);
                }
            }
            catch (Exception eX)
            {
                throw eX;
            }
        }
        public static DataObjectRow SelectLengthDate(long lngManufactureGroupID, DateTime dtDate)
        {
            // The first inventory returned by Inventory.GetPeriodTestMovimentation sets the period
            // start, and both its date and its id feed the query.
            List<Inventory> lstInventory = Inventory.GetPeriodTestMovimentation(dtDate);
            
            // Returns three totals for one group: purchases and sells without a correction dated
            // after the inventory date up to and including dtDate, plus the quantity of that
            // inventory if it is confirmed. Each SUM is NULL when nothing matches. For example, a
            // confirmed inventory of 100 on day 1, a purchase of 20 on day 3, a sell of 30 on day
            // 5 and dtDate on day 5 give 20, 30 and 100.
            String sSQL = "SELECT SUM(rpmg.prod_length) as purchase_prod_length, ";
                   sSQL = sSQL + " (";
                   sSQL = sSQL + "     SELECT SUM(rsmg.prod_length) as prod_length ";
                   sSQL = sSQL + "     FROM";
                   sSQL = sSQL + "     rel_sell_manufacture_group rsmg";
                   sSQL = sSQL + "     INNER JOIN sell s ON (rsmg.sell_id=s.id)";
                   sSQL = sSQL + "     WHERE (rsmg.manufacture_group_id = ?)";
                   sSQL = sSQL + "     AND (rsmg.correction_id is null)";
                   sSQL = sSQL + "     AND (s.sell_date > ?)";
                   sSQL = sSQL + "     AND (s.sell_date <= ?)";
                   sSQL = sSQL + " ) as sell_prod_length, ";
                   sSQL = sSQL + " (";
                   sSQL = sSQL + "     SELECT SUM(rimg.prod_length) as prod_length ";
                   sSQL = sSQL + "     FROM";
                   sSQL = sSQL + "     rel_inventory_manufacture_group rimg";
                   sSQL = sSQL + "     INNER JOIN inventory i ON (rimg.inventory_id=i.id)";
                   sSQL = sSQL + "     WHERE (rimg.manufacture_group_id = ? and rimg.inventory_id = ?)";
                   sSQL = sSQL + "     AND (i.confirmed = 1)";
                   sSQL = sSQL + " ) as inventory_prod_length";
                   sSQL = sSQL + " FROM";
                   sSQL = sSQL + " rel_purchase_manufacture_group rpmg";
                   sSQL = sSQL + " INNER JOIN purchase p ON (rpmg.purchase_id=p.id)";
                   sSQL = sSQL + " WHERE (rpmg.manufacture_group_id = ?)";
                   sSQL = sSQL + " AND (rpmg.correction_id is null)";
                   sSQL = sSQL + " AND (p.purchase_date > ?)";
                   sSQL = sSQL + " AND (p.purchase_date <= ?)";
            try
            {
                lock (DatabaseLock.SYNC_ROOT)
                {
                    // The arguments follow the positional placeholders in text order: the sell
                    // subquery first, then the inventory subquery, then the outer purchase filter.
                    // That is why the group id and the dates repeat in this sequence, and
                    // reordering the SQL means reordering these values.
                    return DataObjectRow.SelectSingle(sSQL,
                        lngManufactureGroupID,
                        lstInventory[0].InventoryDate,
                        dtDate,
                        lngManufactureGroupID,
                        lstInventory[0].Id,
                        lngManufactureGroupID,
                        lstInventory[0].InventoryDate,
                        dtDate);
                }
            }
            catch (Exception eX)
            {
                throw eX;
            }
        }

        public static void UpdateStockLength(long lngID, Decimal decStockLength)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Writes STOCK_LENGTH for one row straight to the table, bypassing the object and
                // Update. An instance already loaded for that id keeps its old StockLength until
                // it is reloaded.
                DataObjectRow.ExecuteNonQuery("update REL_PURCHASE_MANUFACTURE_GROUP set STOCK_LENGTH = ? where ID = ?", decStockLength, lngID);
            }
        }
        #endregion
    }
}
