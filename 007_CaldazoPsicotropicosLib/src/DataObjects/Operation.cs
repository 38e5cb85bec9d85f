/*
 * Maps rows of the OPERATION table to objects through the PsicoDataObject base, which keeps each
 * column value under its column name, and adds static queries over that table. The grid listing
 * comes from one SQL string built by GridViewSql. That string is a paged select with left joins to
 * tickets, prescriptions, companies, patients, customers, lost descriptions, inventories and
 * TOP_MESSAGE, filtered by a date range and an optional search term. GetCount wraps the same
 * string in COUNT(*), so the total agrees with the pages. Calls made straight on DataObjectRow
 * hold the shared DatabaseLock.SYNC_ROOT lock. FixInventoryWithoutOperations repairs the links
 * between inventories and operations in four passes that run in order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.Factories;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// The DataObject attribute, together with the Insert, Update and Delete methods marked below,
    /// lets data-source designers bind to this class.
    /// </summary>
    [System.ComponentModel.DataObject]
    public class Operation : PsicoDataObject
    {
        #region Constantes das opreações
        /// <summary>
        /// Operation type codes stored in the OP column; the CASE in GridViewSql turns 0 to 5 into
        /// the grid labels, so a new code also needs a label there.
        /// </summary>
        public const int OP_PURCHASE = 0;
        public const int OP_SELL = 1;
        public const int OP_TRANSFER = 2;
        public const int OP_LOST = 3;
        public const int OP_ADJUST = 4;
        public const int OP_INVENTORY = 5;

        /// <summary>
        /// The same codes under the names the app's database updates use.
        /// </summary>
        public static class OperationKind
        {
            public const int purchase = OP_PURCHASE;
            public const int sell = OP_SELL;
            public const int transference = OP_TRANSFER;
            public const int lost = OP_LOST;
            public const int adjust = OP_ADJUST;
            public const int inventory = OP_INVENTORY;
        }
        #endregion

        /// <summary>
        /// Binds the instance to the OPERATION table; it holds no row until a select fills it.
        /// </summary>
        public Operation(): base("OPERATION")
	    {
	    }

        /// <summary>
        /// Loads the row whose id matches lngId, with the number formatted straight into the SQL
        /// text.
        /// </summary>
        public Operation(long lngId): this()
        {
            string strSql = string.Format("SELECT * FROM operation WHERE id={0}", lngId);
            this.SelectInternal(strSql);
        }

        #region Propriedades

        public long Id
        {
            get { return Convert.ToInt64(this["ID"]); }
            set { this["ID"] = value; }
        }

        /// <summary>
        /// Read through Convert.ToInt32 and widened to long; the values are the OP_ codes above.
        /// </summary>
        public long Op
        {
            get { return Convert.ToInt32(this["OP"]); }
            set { this["OP"] = value; }
        }

        public long TicketSaleId
        {
            get { return Convert.ToInt64(this["TICKET_SALE_ID"]); }
            set { this["TICKET_SALE_ID"] = value; }
        }

        public long PrescriptionId
        {
            get { return Convert.ToInt64(this["PRESCRIPTION_ID"]); }
            set { this["PRESCRIPTION_ID"] = value; }
        }

        /// <summary>
        /// A null date reads as DateTime.MinValue instead of failing in Convert, so callers can
        /// test for that value.
        /// </summary>
        public DateTime OperationDate
        {
            get
            {
                if (this["OPERATION_DATE"] == DBNull.Value)
                    return DateTime.MinValue;
                return Convert.ToDateTime(this["OPERATION_DATE"]); 
            }
            set { this["OPERATION_DATE"] = value; }
        }

        /// <summary>
        /// Nullable, so an operation with no inventory reads as null; pass 3 of
        /// FixInventoryWithoutOperations tells linked from unlinked operations by HasValue.
        /// </summary>
        public long? InventoryId
        {
            get { return this.GetValue<long?>("INVENTORY_ID", null); }
            set { this.SetValue("INVENTORY_ID", value); }
        }

        public long? TopMessageId
        {
            get { return this.GetValue<long?>("TOP_MESSAGE_ID", null); }
            set { this.SetValue("TOP_MESSAGE_ID", value); }
        }

        #endregion
        


        /// <summary>
        /// Links every operation dated from startDate to endDate, both ends included, to one
        /// TOP_MESSAGE row, replacing any earlier link in that range.
        /// </summary>
        public static void MoveToTopMessage(long topMessageId, DateTime startDate, DateTime endDate)
        {
            lock(DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("UPDATE OPERATION SET TOP_MESSAGE_ID = ? WHERE ((OPERATION_DATE >= ?) AND (OPERATION_DATE <= ?))", topMessageId, startDate, endDate);
            }
        }

        /// <summary>
        /// Matches the date exactly, time included, and returns the first match or null; with
        /// several matches, which comes first is not set because the query has no ORDER BY.
        /// </summary>
        public static Operation Select(int opType, DateTime date)
        {
            return PsicoDataObject.Query<Operation>("SELECT * FROM OPERATION WHERE OP = ? AND OPERATION_DATE = ?", opType, date).FirstOrDefault();
        }

        public static IList<Operation> Select(int opType)
        {
             return PsicoDataObject.Query<Operation>("SELECT * FROM OPERATION WHERE OP = ?", opType);
        }

        /// <summary>
        /// Returns one grid page as a DataSet; page counts from zero, so page 2 with 20 rows per
        /// page skips 40 rows and takes the next 20.
        /// </summary>
        public static DataSet SelectToGridView(int page, int rowsPerPage, string query, DateTime initialDate, DateTime endDate)
        {
            lock(DatabaseLock.SYNC_ROOT)
            {
                return DataObjectRow.DataSource(GridViewSql(page, rowsPerPage, query, initialDate, endDate));
            }
        }

        /// <summary>
        /// Appends, in this order, the paged select with its joins, the date WHERE clause, an AND
        /// group for the search term when one is given, and the ordering; each later part depends
        /// on the earlier ones being in place.
        /// </summary>
        private static string GridViewSql(int page, int rowsPerPage, string query, DateTime initialDate, DateTime endDate)
        {
            StringBuilder sql = new StringBuilder();

            // rowsPerPage fills FIRST and page * rowsPerPage fills SKIP. Every join is a left
            // outer join, so an operation with no ticket, prescription or inventory still appears,
            // with those columns null.
            sql.Append(
string.Format(
@"SELECT FIRST {0} SKIP {1} DISTINCT(OP.ID),
  OP.INVENTORY_ID,
  OP.OP,
  OP.OPERATION_DATE,
  OP.PRESCRIPTION_ID,
  OP.TICKET_SALE_ID,
  OP.TOP_MESSAGE_ID,
  ORIGIN_COMPANY.""NAME"" || ' (' || ORIGIN_COMPANY.CNPJ ||')' AS TICKET_SALE_ORIGIN_NAME,
  DESTINY_COMPANY.""NAME"" || ' (' || DESTINY_COMPANY.CNPJ ||')' AS TICKET_SALE_DESTINY_NAME,
  TICKET_SALE.NUMBER AS TICKET_SALE_NUMBER,  
  PRESCRIPTION.NUMBER AS PRESCRIPTION_NUMBER,
  PRESCRIPTION.USE_TYPE AS PRESCRIPTION_USE_TYPE,
  PRESCRIPTION.PRESCRIPTION_TYPE,
  PATIENT.NAME AS PATIENT_NAME,
  CUSTOMER.NAME AS CUSTOMER_NAME,
  VW_LOST.DESCRIPTION AS LOST_MOTIVE_DESCRIPTION,
  TOP_MESSAGE.STATE,
  TOP_MESSAGE.SEND_RESULT,
  TOP_MESSAGE.EMPLOYEE_CPF,
  TOP_MESSAGE.HAS_SUCCESS,
  TOP_MESSAGE.HASH,
  TOP_MESSAGE.VALIDATED,
  TOP_MESSAGE.ACCEPTED,
  TOP_MESSAGE.VALIDATION_ERROR,
  (CASE OP.OP WHEN 0 THEN 'Entrada' WHEN 1 THEN 'Receita' WHEN 2 THEN 'Transferencia' WHEN 3 THEN 'Perda' WHEN 4 THEN 'Ajuste' WHEN 5 THEN 'Inventario' END) AS OP_TEXT,
  (CASE INVENTORY.INVENTORY_TYPE WHEN 10 THEN '' WHEN 11 THEN 'Importado' WHEN 12 THEN 'Enviado' END) AS INVENTORY_TYPE_TEXT
 
FROM (SELECT * FROM OPERATION) OP
  LEFT OUTER JOIN TICKET_SALE
    ON TICKET_SALE.ID = OP.TICKET_SALE_ID
  LEFT OUTER JOIN PRESCRIPTION
    ON PRESCRIPTION.ID = OP.PRESCRIPTION_ID
  LEFT OUTER JOIN COMPANY ORIGIN_COMPANY
    ON ORIGIN_COMPANY.ID = TICKET_SALE.ORIGIN_COMPANY_ID
  LEFT OUTER JOIN COMPANY DESTINY_COMPANY
    ON DESTINY_COMPANY.ID = TICKET_SALE.DESTINY_COMPANY_ID
  LEFT OUTER JOIN PATIENT
    ON PATIENT.ID = PRESCRIPTION.PATIENT_ID
  LEFT OUTER JOIN CUSTOMER
    ON CUSTOMER.ID = PRESCRIPTION.CUSTOMER_ID
  LEFT OUTER JOIN VW_OP_LOST_DESCRIPTIONS AS VW_LOST
    ON VW_LOST.OPERATION_ID = OP.ID
  LEFT OUTER JOIN INVENTORY
    ON INVENTORY.ID = OP.INVENTORY_ID
  LEFT OUTER JOIN TOP_MESSAGE
  	ON TOP_MESSAGE.ID = OP.TOP_MESSAGE_ID
", rowsPerPage, page * rowsPerPage));

            // Only the date parts are compared, written as month-day-year literals, so the text
            // must match how the server reads dates; the upper bound is the start of the day after
            // the end day, so the whole end day is included. DateTime.MaxValue (no end date) has no
            // day after it and stays the bound.
            sql.Append(string.Format("WHERE (OP.OPERATION_DATE >= '{0}' AND OP.OPERATION_DATE < '{1}') ",  initialDate.Date.ToString("MM-dd-yyyy"), (endDate.Date < DateTime.MaxValue.Date ? endDate.Date.AddDays(1) : endDate.Date).ToString("MM-dd-yyyy")));

            // foi informado um termo para fazer a pesquisa.
            if(!string.IsNullOrEmpty(query))
            {
                
                // adiciona cada campo que será pesquisado ao filtro
                IEnumerable<string> enumerable = new[]
                    {
                        "ORIGIN_COMPANY.\"NAME\"", 
                        "DESTINY_COMPANY.\"NAME\"", 
                        "PRESCRIPTION.NUMBER", 
                        "PATIENT.NAME", 
                        "TICKET_SALE.NUMBER", 
                        "VW_LOST.DESCRIPTION",  
                        "CUSTOMER.NAME",
                    }.Select(s => FactoryManager.Instance.DefaultFactory.Like(s, query, true, true));
                // Each column is wrapped by the default factory's Like builder and the tests are
                // joined with OR, so a row passes when any one of the columns matches the term.
                string filter = string.Join(" OR ", enumerable);
                // The date clause already opened the WHERE, so the term filter joins with AND; the
                // parentheses keep its ORs from bypassing the date range.
                sql.AppendFormat("AND ({0})", filter);
            }

            // ordenação por data e por operação.
            sql.Append(" ORDER BY OP.OPERATION_DATE DESC, OP.OP DESC ");

            return sql.ToString();
        }


        /// <summary>
        /// Counts the rows that SelectToGridView gives for the same term and dates, all pages together.
        /// </summary>
        public static long GetCount(string query, DateTime initialDate, DateTime endDate)
        {
            // Reuses the grid SQL with page 0 and int.MaxValue rows, so SKIP is 0 and FIRST takes
            // every row; the whole select becomes a derived table for COUNT(*).
            string sql = "SELECT COUNT(*) FROM (" + GridViewSql(0, int.MaxValue, query, initialDate, endDate) + ")";

            DataObjectRow row;
            
            lock(DatabaseLock.SYNC_ROOT)
            {
                row = DataObjectRow.SelectSingle(sql);    
            }
            // The single result column is read by the row's first key, whatever name the server
            // gives it.
            return Convert.ToInt64(row[row.Keys[0]]);
        }

        /// <summary>
        /// Returns null instead of an empty object when no operation points at the inventory; an Id
        /// of 0 or less counts as no row found.
        /// </summary>
        public static Operation GetOperationByInventoryId(long inventoryId)
        {
            Operation o = new Operation();
            o.SelectInternal("SELECT * FROM OPERATION WHERE INVENTORY_ID = ?", inventoryId);

            if(o.Id > 0)
            {
                return o;
            }
            return null;
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Insert)]
        public static Operation Insert(Operation d)
        {
            // The base Insert result is cast back with as, so a result of another type comes back
            // as null.
            return d.Insert() as Operation;
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Update)]
        public static Operation Update(Operation d)
        {
            return d.Update() as Operation;
        }

        [System.ComponentModel.DataObjectMethod(System.ComponentModel.DataObjectMethodType.Delete)]
        public static void Delete(Operation d)
        {
            d.Delete();
        }

        protected override string[] ReadOnlyFields
        {
            get { return new[] { "id" }; }
        }

        protected override string[] PrimaryKeyFields
        {
            get { return new[] { "id" }; }
        }

        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
        {
            return new Operation();
        }

        /// <summary>
        /// Corrigi todas as inconsistencias relacionadas a perdas com inventarios
        /// 1) Cria as operações para os inventarios que não possuem operação
        /// 2) Associa todos os inventarios que estão bloqueados, com suas operações de inventario
        /// 3) Deleta todas as operações do tipo inventario que não possuem mais os inventarios.
        /// </summary>
        public static void FixInventoryWithoutOperations()
        {
            // Pass 1: the left join keeps every inventory, and the outer WHERE keeps just those
            // that no operation references.
            var inventoryWithoutOperations = DataObjectUtils.ExpandoQuery("SELECT * FROM (" +
                                "SELECT INVENTORY.ID AS INVENTORY_ID, INVENTORY.INVENTORY_DATE, OPERATION.ID AS OPERATION_ID FROM INVENTORY " +
                               "LEFT OUTER JOIN OPERATION ON OPERATION.INVENTORY_ID = INVENTORY.ID) WHERE OPERATION_ID IS NULL");

            foreach(dynamic row in inventoryWithoutOperations)
            {
                // Each row loads its Inventory again to read the type. A type below 10 gives
                // OP_ADJUST (4), otherwise OP_INVENTORY (5); type 11, for example, gives 5.
                int op = Inventory.GetById(row.inventory_id).InventoryType < 10 ? 4 : 5;

                lock (DatabaseLock.SYNC_ROOT)
                {
                    // The lock is taken per insert, so other threads can reach the database
                    // between rows; the new operation takes the inventory's date.
                    DataObjectRow.ExecuteNonQuery("INSERT INTO OPERATION (INVENTORY_ID, OP, OPERATION_DATE) VALUES (?, ?, ?) RETURNING ID", row.inventory_id, op, ObjectExtensions.To<DateTime>(row.inventory_date));    
                }

            }

            // fazer uma associação referente as data que estiverem divergentes entre inventario e responsavel
            Inventory.SelectBlockedInvetories()
                .ForEach(x =>
                {
                    // Pass 2: each blocked inventory's operation, when GetOperation finds one,
                    // takes the inventory date and is saved, so the two dates agree.
                    Operation operation = x.GetOperation();
                    if(operation != null)
                    {
                        operation.OperationDate = x.InventoryDate;
                        operation.Update();
                    }
                });


            // varer todas as operações do tipo inventario
            foreach(Operation operation in SelectAll())
            {
                // Pass 3: operations with no inventory link are left alone; one whose inventory id
                // no longer exists in INVENTORY is deleted.
                if(operation.InventoryId.HasValue)
                {
                    int count;
                    lock (DatabaseLock.SYNC_ROOT)
                    {
                        count = DataObjectRow.ExecuteScalar("SELECT COUNT(ID) FROM INVENTORY WHERE ID = ?", operation.InventoryId).To<int>();
                    }

                    if (count == 0)
                    {
                        operation.Delete();
                    }

                }
            }

            // Pass 4: type 0 becomes OP_ADJUST and types 10 and up become OP_INVENTORY, while
            // types 1 to 9 keep their OP. The operation and the inventory are both saved even when
            // nothing changed.
            Inventory.SelectAll()
                .ForEach(inventory =>
                {
                    Operation operation = inventory.GetOperation();
                    if (operation != null)
                    {
                        if(inventory.InventoryType == 0)
                        {
                            operation.Op = Operation.OP_ADJUST;

                        }
                        else if(inventory.InventoryType >= 10)
                        {
                            operation.Op = Operation.OP_INVENTORY;
                        }

                        operation.Update();
                        inventory.Update();
                    }
                });

        }

        /// <summary>
        /// Returns every operation, unfiltered and in no set order.
        /// </summary>
        public static IEnumerable<Operation> SelectAll()
        {
            return PsicoDataObject.Query<Operation>("SELECT * FROM OPERATION");
        }

        /// <summary>
        /// Removes every operation linked to the inventory; a new empty instance exists only to run
        /// the statement.
        /// </summary>
        public static void DeleteFromInventory(long inventoryId)
        {
            new Operation().InternalExecuteNonQuery("DELETE FROM OPERATION WHERE INVENTORY_ID = ?", inventoryId);
        }

        /// <summary>
        /// Lists the operations linked to one message, such as those tied to it by
        /// MoveToTopMessage.
        /// </summary>
        public static List<Operation> GetOperationByTopMessageId(long topMessageId)
        {
            return PsicoDataObject.Query<Operation>("SELECT * FROM OPERATION WHERE TOP_MESSAGE_ID = ?", topMessageId);
        }
    }
}
