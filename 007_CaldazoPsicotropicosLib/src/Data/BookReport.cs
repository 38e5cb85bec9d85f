/*
 * Builds DbDataAdapter objects whose single SELECT combines purchase, inventory-adjustment,
 * prescription-sale, transfer and loss rows for manufacture groups into one ledger with a shared
 * column layout, filtered to a date range. Both static methods follow the same steps: get a
 * connection, adapter and command from FactoryManager.Instance.DefaultFactory, wire the command
 * into the adapter, set the SQL text, bind named parameters and return the adapter without running
 * it. The second method also reads a book's opening and closing balance rows from
 * REL_BOOK_MAN_GROUP, replaces REG_MS with a BOOK_REFERENCE column, and sorts by product before
 * date. The class keeps no state between calls.
 */
using System;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib;
using Bridevan.Biblioteca.DatabaseLib.Factories;
using System.Data.Common;
namespace Caldazo.Psicotropicos.Lib.Data
{
    /// <summary>
    /// Only static members are declared, so callers use it without an instance. The two factory
    /// methods share no fields, and neither relies on the other having been called first.
    /// </summary>
    public class BookReport
    {
        /// <summary>
        /// The returned SelectCommand yields one row per lot movement dated from startDate through
        /// endDate, both ends inclusive. Quantities go into PURCHASE_LENGTH, SELL_LENGTH or
        /// LOST_LENGTH, and the other two are set to 0. STOCK_LENGTH is copied from the movement
        /// row rather than summed here. Inventory rows split their signed PROD_LENGTH: 5 gives
        /// PURCHASE_LENGTH 5, SELL_LENGTH 0 and OPERATION_ORDER 1, while -3 gives PURCHASE_LENGTH
        /// 0, SELL_LENGTH 3 and OPERATION_ORDER 2, and 0 counts as an entry. Transfer quantities
        /// land in SELL_LENGTH.
        /// </summary>
        public static DbDataAdapter CreateBookReportAdapter(DateTime startDate, DateTime endDate)
        {
            // The connection is created but not opened. DbDataAdapter.Fill opens a closed
            // connection itself and closes it again afterwards, so callers can Fill without
            // managing it. If the caller opens it first, Fill leaves it open. Nothing touches the
            // database until Fill runs.
            IDbConnection conn = FactoryManager.Instance.DefaultFactory.CreateConnection();
            // The adapter comes from the same default factory as the connection and command, so
            // all three belong to one provider. Only SelectCommand is assigned below, so this
            // adapter can read the report but has no insert, update or delete commands for Update
            // to use.
            DbDataAdapter adapter = FactoryManager.Instance.DefaultFactory.CreateDbDataAdapter();

            // DbDataAdapter.SelectCommand is typed DbCommand, so the factory's command is cast. If
            // the object it returns does not derive from DbCommand, an InvalidCastException is
            // thrown here, before any SQL is set.
            adapter.SelectCommand = (DbCommand)FactoryManager.Instance.DefaultFactory.CreateCommand();
            // The connection must likewise be a DbConnection for this assignment. The command runs
            // with whatever connection string the default factory configured, because nothing in
            // this method sets one.
            adapter.SelectCommand.Connection = (DbConnection)conn;
            // Five branches are joined by UNION ALL, which keeps duplicates and matches columns by
            // position, so all five must list the same 23 columns in the same order.
            // OPERATION_TYPE tags the source: 1 purchase, 0 inventory, 2 sale, 3 transfer, 4 loss.
            // Each branch pairs the lot's PRODUCT row (PRODUCT_TYPE 0) with every P1 row that has
            // the same CODE_DCB and PRODUCT_TYPE 1. A movement with no such P1 row is dropped, and
            // one with two appears twice. The sale branch uses LEFT OUTER JOIN so prescriptions
            // lacking a patient or customer stay, printing '-' instead.
            adapter.SelectCommand.CommandText = @"SELECT * FROM (
                    SELECT REL_PURCHASE_MANUFACTURE_GROUP.ID AS ID,
                                       1 AS OPERATION_TYPE,
                                       PRODUCT.REGISTER_MS AS REG_MS,
                                       PRODUCT.CODE_DCB AS PRODUCT_DCB,
                                       EXTRACT(DAY FROM PURCHASE.PURCHASE_DATE) AS DAY_DATE,
                                       EXTRACT(MONTH FROM PURCHASE.PURCHASE_DATE) AS MONTH_DATE,
                                       EXTRACT(YEAR FROM PURCHASE.PURCHASE_DATE) AS YEAR_DATE,
                                       PURCHASE.PURCHASE_DATE AS OPERATION_DATE,
				                   
                                       'Fornecedor: ' || COMPANY.NAME || ' (' || COMPANY.CNPJ || ')' AS HISTORIC,
                                       
				                   PRODUCT.NAME AS PRODUCT_NAME,
                                       REL_PURCHASE_MANUFACTURE_GROUP.PROD_LENGTH AS PURCHASE_LENGTH,
                                       0 AS SELL_LENGTH,
                                       0 AS LOST_LENGTH,
                                       REL_PURCHASE_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                       PRODUCT.ID AS PRODUCT_ID,
                                       '-' AS SIGNATURE,
                                       
				                   'NOTA Nº ' || CAST(TICKET_SALE.NUMBER AS VARCHAR(20)) || ', ' ||
                                       'DATA DA NOTA ' || EXTRACT(DAY FROM TICKET_SALE.TICKET_DATE) || '/' || EXTRACT(MONTH FROM TICKET_SALE.TICKET_DATE) || '/' || EXTRACT(YEAR FROM TICKET_SALE.TICKET_DATE) || ', ' ||
                                       'LOTE ' || CAST(MANUFACTURE_GROUP.NUMBER AS VARCHAR(50)) AS OBS,
                                       
				                   P1.NAME AS CHEMISTRY_NAME,
                                       MANUFACTURE.NAME AS MANUFACTURE_NAME,
				                   P1.LIST AS LIST,
                                       MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                       1 AS OPERATION_ORDER,
                                       NULL AS JUSTIFY

                                FROM TICKET_SALE INNER JOIN PURCHASE ON TICKET_SALE.ID = PURCHASE.TICKET_SALE_ID
                                     INNER JOIN REL_PURCHASE_MANUFACTURE_GROUP ON PURCHASE.ID = REL_PURCHASE_MANUFACTURE_GROUP.PURCHASE_ID
                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_PURCHASE_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                     INNER JOIN COMPANY ON COMPANY.ID = TICKET_SALE.ORIGIN_COMPANY_ID
                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB
                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID
                                    
                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND PURCHASE.PURCHASE_DATE >= @START_DATE AND PURCHASE.PURCHASE_DATE <= @END_DATE

                                UNION ALL

                                SELECT REL_INVENTORY_MANUFACTURE_GROUP.ID AS ID,
                                       0 AS OPERATION_TYPE,
                                       PRODUCT.REGISTER_MS AS REG_MS,
                                       PRODUCT.CODE_DCB AS PRODUCT_DCB,
                                       EXTRACT(DAY FROM INVENTORY.INVENTORY_DATE) AS DAY_DATE,
                                       EXTRACT(MONTH FROM INVENTORY.INVENTORY_DATE) AS MONTH_DATE,
                                       EXTRACT(YEAR FROM INVENTORY.INVENTORY_DATE) AS YEAR_DATE,
                                       INVENTORY.INVENTORY_DATE AS OPERATION_DATE,
                                       CASE REL_INVENTORY_MANUFACTURE_GROUP.OPERATION_TYPE
                                        WHEN 1 THEN 'ESTORNO'
                                        WHEN 2 THEN 'INVENTARIO'
                                        ELSE ''
                                        END || 
                                        CASE REL_INVENTORY_MANUFACTURE_GROUP.MOVIMENTATION_TYPE
                                        WHEN 1 THEN ' DE ENTRADA'
                                        WHEN 2 THEN ' DE VENDA'
                                        WHEN 3 THEN ' DE TRANSFERENCIA'
                                        WHEN 4 THEN ' DE PERDA'
                                        ELSE ''
                                        END
                                       AS HISTORIC,
                                        PRODUCT.NAME AS PRODUCT_NAME,
                                        IIF( REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH>=0,REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH,0)
                                         AS PURCHASE_LENGTH,
                                        IIF(REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH<0,REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH*(-1),0)
                                         AS SELL_LENGTH,
                                       0 AS LOST_LENGTH,
                                       REL_INVENTORY_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                       PRODUCT.ID AS PRODUCT_ID,
                                       '-' AS SIGNATURE,
                                       'LOTE ' || CAST(MANUFACTURE_GROUP.NUMBER AS VARCHAR(50)) AS OBS,
                                       P1.NAME AS CHEMISTRY_NAME,
                                       MANUFACTURE.NAME AS MANUFACTURE_NAME,
				                   P1.LIST AS LIST,
                                       MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                       IIF( REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH>=0,1,2) AS OPERATION_ORDER,
                                       REL_INVENTORY_MANUFACTURE_GROUP.JUSTIFY AS JUSTIFY

                                FROM INVENTORY INNER JOIN REL_INVENTORY_MANUFACTURE_GROUP ON ( INVENTORY.ID = REL_INVENTORY_MANUFACTURE_GROUP.INVENTORY_ID AND INVENTORY.INVENTORY_TYPE=0)
                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_INVENTORY_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB
                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID
                                    
                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND INVENTORY.INVENTORY_DATE >= @START_DATE AND INVENTORY.INVENTORY_DATE <= @END_DATE
                               
                                UNION ALL

                                SELECT REL_SELL_MANUFACTURE_GROUP.ID AS ID,	
                                       2 AS OPERATION_TYPE,
                                       PRODUCT.REGISTER_MS AS REG_MS,
                                       PRODUCT.CODE_DCB AS PRODUCT_DCB,
                                       EXTRACT(DAY FROM SELL.SELL_DATE) AS DAY_DATE,
                                       EXTRACT(MONTH FROM SELL.SELL_DATE) AS MONTH_DATE,
                                       EXTRACT(YEAR FROM SELL.SELL_DATE) AS YEAR_DATE,
                                       SELL.SELL_DATE AS OPERATION_DATE,
                                       
                                       'Paciente: ' || 
                                       IIF(P.ID IS NOT NULL, P.NAME, '-') || 
                                       ', Comprador: ' || 
                                       IIF(C.ID IS NOT NULL, C.NAME || ' (' || C.DOCUMENT_NUMBER || ' / ' || C.DOCUMENT_STATE || ')', '-')
                                       
                                       AS HISTORIC,

                                       PRODUCT.NAME AS PRODUCT_NAME,
                                       0 AS PURCHASE_LENGTH,
                                       REL_SELL_MANUFACTURE_GROUP.PROD_LENGTH AS SELL_LENGTH,
                                       0 AS LOST_LENGTH,
                                       REL_SELL_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                       PRODUCT.ID AS PRODUCT_ID,
                                       '-' AS SIGNATURE,
				                   
                                       'PRESC N. ' || PRESCRIPTION.NUMBER || ', ' ||
                                       'DATA DA PRESC. ' || EXTRACT(DAY FROM PRESCRIPTION.PRESCRIPTION_DATE) || '/' || EXTRACT(MONTH FROM PRESCRIPTION.PRESCRIPTION_DATE) || '/' || EXTRACT(YEAR FROM PRESCRIPTION.PRESCRIPTION_DATE)  || ', ' ||
                                       'PRESCRITOR(A) ' || DOCTOR.NAME || ' (' || DOCTOR.PROFESSIONAL_CONCIL || ' / ' || DOCTOR.PROFESSIONAL_REGISTER || ' / ' || DOCTOR.CONCIL_STATE || '), ' ||
                                       'LOTE ' || CAST(MANUFACTURE_GROUP.NUMBER AS VARCHAR(50)) AS OBS,

                                       P1.NAME AS CHEMISTRY_NAME,
                                       MANUFACTURE.NAME AS MANUFACTURE_NAME,
				                   P1.LIST AS LIST,
                                       MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                       2 AS OPERATION_ORDER,
                                       NULL AS JUSTIFY


                                FROM PRESCRIPTION INNER JOIN REL_SELL_MANUFACTURE_GROUP ON PRESCRIPTION.ID = REL_SELL_MANUFACTURE_GROUP.PRESCRIPTION_ID
                                     INNER JOIN SELL ON SELL.ID = REL_SELL_MANUFACTURE_GROUP.SELL_ID
                                     INNER JOIN DOCTOR ON DOCTOR.ID = PRESCRIPTION.DOCTOR_ID
                                     LEFT OUTER JOIN CUSTOMER P ON P.ID = PRESCRIPTION.PATIENT_ID
                                     LEFT OUTER JOIN CUSTOMER C ON C.ID = PRESCRIPTION.CUSTOMER_ID
                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_SELL_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB
                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID
                                    
                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND SELL.SELL_DATE >= @START_DATE AND SELL.SELL_DATE <= @END_DATE

                                UNION ALL

                                SELECT REL_TRANSFER_MANUFACTURE_GROUP.ID AS ID,
                                       3 AS OPERATION_TYPE,
                                       PRODUCT.REGISTER_MS AS REG_MS,
                                       PRODUCT.CODE_DCB AS PRODUCT_DCB,
                                       EXTRACT(DAY FROM TRANSFER.TRANSFER_DATE) AS DAY_DATE,
                                       EXTRACT(MONTH FROM TRANSFER.TRANSFER_DATE) AS MONTH_DATE,
                                       EXTRACT(YEAR FROM TRANSFER.TRANSFER_DATE) AS YEAR_DATE,
                                       TRANSFER.TRANSFER_DATE AS OPERATION_DATE,
				                   
                                       'Empresa de Destino: ' || DESTINY_COMPANY.NAME || ' (' || DESTINY_COMPANY.CNPJ || ')' AS HISTORIC,
                                       
                                       PRODUCT.NAME AS PRODUCT_NAME,
                                       0 AS PURCHASE_LENGTH,
                                       REL_TRANSFER_MANUFACTURE_GROUP.PROD_LENGTH AS SELL_LENGTH,
                                       0 AS LOST_LENGTH,
                                       REL_TRANSFER_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                       PRODUCT.ID AS PRODUCT_ID,
                                       '-' AS SIGNATURE,
                                        
                                       'NOTA Nº ' || CAST(TICKET_SALE.NUMBER AS VARCHAR(20)) || ', ' ||
                                       'DATA DA NOTA ' || EXTRACT(DAY FROM TICKET_SALE.TICKET_DATE) || '/' || EXTRACT(MONTH FROM TICKET_SALE.TICKET_DATE) || '/' || EXTRACT(YEAR FROM TICKET_SALE.TICKET_DATE) || ', ' ||
                                       'LOTE ' || CAST(MANUFACTURE_GROUP.NUMBER AS VARCHAR(50)) AS OBS,
                                      
                                       P1.NAME AS CHEMISTRY_NAME,
                                       MANUFACTURE.NAME AS MANUFACTURE_NAME,
				                   P1.LIST AS LIST,
                                       MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                       3 AS OPERATION_ORDER,
                                       NULL AS JUSTIFY

                                FROM TICKET_SALE INNER JOIN TRANSFER ON TICKET_SALE.ID = TRANSFER.TICKET_SALE_ID
                                     INNER JOIN REL_TRANSFER_MANUFACTURE_GROUP ON TRANSFER.ID = REL_TRANSFER_MANUFACTURE_GROUP.TRANSFER_ID
                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_TRANSFER_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                     INNER JOIN COMPANY DESTINY_COMPANY ON DESTINY_COMPANY.ID = TICKET_SALE.DESTINY_COMPANY_ID
                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB
                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID
                                    
                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND TRANSFER.TRANSFER_DATE >= @START_DATE AND TRANSFER.TRANSFER_DATE <= @END_DATE

                                UNION ALL

                                SELECT REL_LOST_MANUFACTURE_GROUP.ID AS ID,
                                       4 AS OPERATION_TYPE,
                                       PRODUCT.REGISTER_MS AS REG_MS,
                                       PRODUCT.CODE_DCB AS PRODUCT_DCB,
                                       EXTRACT(DAY FROM LOST.LOST_DATE) AS DAY_DATE,
                                       EXTRACT(MONTH FROM LOST.LOST_DATE) AS MONTH_DATE,
                                       EXTRACT(YEAR FROM LOST.LOST_DATE) AS YEAR_DATE,
                                       LOST.LOST_DATE AS OPERATION_DATE,
                                       CAST(REL_LOST_MANUFACTURE_GROUP.MOTIVE AS VARCHAR(256)) AS HISTORIC,
                                       PRODUCT.NAME AS PRODUCT_NAME,
                                       0 AS PURCHASE_LENGTH,
                                       0 AS SELL_LENGTH,
                                       REL_LOST_MANUFACTURE_GROUP.PROD_LENGTH AS LOST_LENGTH,
                                       REL_LOST_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                       PRODUCT.ID AS PRODUCT_ID,
                                       '-' AS SIGNATURE,
                                       'LOTE ' || CAST(MANUFACTURE_GROUP.NUMBER AS VARCHAR(50)) AS OBS,
                                       P1.NAME AS CHEMISTRY_NAME,
                                       MANUFACTURE.NAME AS MANUFACTURE_NAME,
                                       P1.LIST AS LIST,
                                       MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                       4 AS OPERATION_ORDER,
                                       NULL AS JUSTIFY

                                FROM LOST INNER JOIN REL_LOST_MANUFACTURE_GROUP ON LOST.ID = REL_LOST_MANUFACTURE_GROUP.LOST_ID
                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_LOST_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB
                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID
                                    
                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND LOST.LOST_DATE >= @START_DATE AND LOST.LOST_DATE <= @END_DATE
                      ) ORDER BY OPERATION_DATE, PRODUCT_NAME, OPERATION_ORDER;";

            // @START_DATE is compared with >= against a different column in each branch
            // (PURCHASE_DATE, INVENTORY_DATE, SELL_DATE, TRANSFER_DATE, LOST_DATE), so this one
            // parameter sets the lower bound for all five sources. Its name must match the
            // placeholder text in CommandText exactly.
            DbParameter pStartDate = FactoryManager.Instance.DefaultFactory.CreateDbParameter("@START_DATE", startDate);
            // @END_DATE is the inclusive upper bound, compared with <=, so a movement dated
            // exactly at endDate is included. If endDate is earlier than startDate, no branch can
            // match and the result is an empty table rather than an error. This method does not
            // strip the time part of either DateTime before binding it.
            DbParameter pEndDate = FactoryManager.Instance.DefaultFactory.CreateDbParameter("@END_DATE", endDate);
            // The parameter objects stay attached to the returned command. A caller can change
            // their Value and Fill again for another period instead of building a new adapter.
            adapter.SelectCommand.Parameters.Add(pStartDate);
            // @START_DATE and @END_DATE are the only placeholders this query uses, so these two
            // Add calls complete its binding.
            adapter.SelectCommand.Parameters.Add(pEndDate);

            // Rows are ordered by OPERATION_DATE, then PRODUCT_NAME, then OPERATION_ORDER. For one
            // product at the same instant, this puts purchases and non-negative inventory rows (1)
            // before sales and negative inventory rows (2), then transfers (3) and losses (4). For
            // example, a sale and a purchase of the same product with equal dates come out
            // purchase first. Rows equal on all three keys, such as two sales at the same instant,
            // have no guaranteed order.
            return adapter;

        }

        /// <summary>
        /// Cria um DbDataAdapter para o relatório COMPLETO de livro, incluindo
        /// as entradas de:
        ///  - Saldo Inicial do Livro (REL_BOOK_MAN_GROUP com REL_TYPE=0)
        ///  - Movimentações de Compra, Estorno, Venda de Receita, Transferência e Perda
        ///  - Saldo Final do Livro (REL_BOOK_MAN_GROUP com REL_TYPE=1)
        /// 
        /// Atenção: é necessário que o parâmetro @BOOK_ID esteja definido
        /// para saber qual livro buscar as entradas de Saldo Inicial/Final.
        /// </summary>
        public static DbDataAdapter CreateFullBookReportAdapter(DateTime startDate, DateTime endDate, long covisaBookId)
        {
            // Follows the same pattern as CreateBookReportAdapter. The connection is again left
            // closed, so Fill opens it and closes it afterwards. The adapter, its command and its
            // connection all pass to the caller, and nothing in this method disposes them.
            IDbConnection conn = FactoryManager.Instance.DefaultFactory.CreateConnection();
            // Only SelectCommand is assigned, so this adapter reads the report and cannot write
            // rows back through Update.
            DbDataAdapter adapter = FactoryManager.Instance.DefaultFactory.CreateDbDataAdapter();

            // SelectCommand is typed DbCommand, so the factory's command is cast. If the command
            // does not derive from DbCommand, an InvalidCastException is thrown here, before any
            // SQL is set.
            adapter.SelectCommand = (DbCommand)FactoryManager.Instance.DefaultFactory.CreateCommand();
            // The command uses the factory's connection as created. This method sets no connection
            // string or transaction of its own.
            adapter.SelectCommand.Connection = (DbConnection)conn;
            // Seven UNION ALL branches: the five movement branches of the period query, without
            // REG_MS and with BOOK_REFERENCE added, plus two balance branches. BOOK_REFERENCE is
            // -1 on every movement row and REL_BOOK_MAN_GROUP.LAST_REF on balance rows, so -1
            // marks rows not taken from the book. The opening branch (REL_TYPE 0) reuses
            // OPERATION_TYPE 0 and puts PROD_LENGTH in both PURCHASE_LENGTH and STOCK_LENGTH. The
            // closing branch (REL_TYPE 1) uses OPERATION_TYPE and OPERATION_ORDER 5 and sets only
            // STOCK_LENGTH. Balance rows are dated by the book's INITIAL_DATE and FINAL_DATE and
            // ignore both date parameters.
            adapter.SelectCommand.CommandText = @" SELECT * FROM (
                     SELECT REL_PURCHASE_MANUFACTURE_GROUP.ID AS ID,
                                       1 AS OPERATION_TYPE,
                                       PRODUCT.CODE_DCB AS PRODUCT_DCB,
                                       EXTRACT(DAY FROM PURCHASE.PURCHASE_DATE) AS DAY_DATE,
                                       EXTRACT(MONTH FROM PURCHASE.PURCHASE_DATE) AS MONTH_DATE,
                                       EXTRACT(YEAR FROM PURCHASE.PURCHASE_DATE) AS YEAR_DATE,
                                       PURCHASE.PURCHASE_DATE AS OPERATION_DATE,
                                       
                                       'Fornecedor: ' || COMPANY.NAME || ' (' || COMPANY.CNPJ || ')' AS HISTORIC,
                                       
				                   PRODUCT.NAME AS PRODUCT_NAME,
                                       REL_PURCHASE_MANUFACTURE_GROUP.PROD_LENGTH AS PURCHASE_LENGTH,
                                       0 AS SELL_LENGTH,
                                       0 AS LOST_LENGTH,
                                       REL_PURCHASE_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                       PRODUCT.ID AS PRODUCT_ID,
                                       '-' AS SIGNATURE,

                                       'NOTA Nº ' || CAST(TICKET_SALE.NUMBER AS VARCHAR(20)) || ', ' ||
                                       'DATA DA NOTA ' || EXTRACT(DAY FROM TICKET_SALE.TICKET_DATE) || '/' || EXTRACT(MONTH FROM TICKET_SALE.TICKET_DATE) || '/' || EXTRACT(YEAR FROM TICKET_SALE.TICKET_DATE) || ', ' ||
                                       'LOTE ' || CAST(MANUFACTURE_GROUP.NUMBER AS VARCHAR(50)) AS OBS,

                                       P1.NAME AS CHEMISTRY_NAME,
                                       MANUFACTURE.NAME AS MANUFACTURE_NAME,
				                   P1.LIST AS LIST,
                                       CAST(-1 AS SMALLINT) AS BOOK_REFERENCE,
                                       MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                       1 AS OPERATION_ORDER,
                                       NULL AS JUSTIFY

                                FROM TICKET_SALE INNER JOIN PURCHASE ON TICKET_SALE.ID = PURCHASE.TICKET_SALE_ID
                                     INNER JOIN REL_PURCHASE_MANUFACTURE_GROUP ON PURCHASE.ID = REL_PURCHASE_MANUFACTURE_GROUP.PURCHASE_ID
                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_PURCHASE_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                     INNER JOIN COMPANY ON COMPANY.ID = TICKET_SALE.ORIGIN_COMPANY_ID
                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB
                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID
                                    
                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND PURCHASE.PURCHASE_DATE >= @START_DATE AND PURCHASE.PURCHASE_DATE <= @END_DATE
                        
                                UNION ALL
                                     
                                SELECT REL_INVENTORY_MANUFACTURE_GROUP.ID AS ID,
                                       0 AS OPERATION_TYPE,
                                       PRODUCT.CODE_DCB AS PRODUCT_DCB,
                                       EXTRACT(DAY FROM INVENTORY.INVENTORY_DATE) AS DAY_DATE,
                                       EXTRACT(MONTH FROM INVENTORY.INVENTORY_DATE) AS MONTH_DATE,
                                       EXTRACT(YEAR FROM INVENTORY.INVENTORY_DATE) AS YEAR_DATE,
                                       INVENTORY.INVENTORY_DATE AS OPERATION_DATE,
                                       CASE REL_INVENTORY_MANUFACTURE_GROUP.OPERATION_TYPE
                                        WHEN 1 THEN 'ESTORNO'
                                        WHEN 2 THEN 'INVENTARIO'
                                        ELSE ''
                                        END || 
                                        CASE REL_INVENTORY_MANUFACTURE_GROUP.MOVIMENTATION_TYPE
                                        WHEN 1 THEN ' DE ENTRADA'
                                        WHEN 2 THEN ' DE VENDA'
                                        WHEN 3 THEN ' DE TRANSFERENCIA'
                                        WHEN 4 THEN ' DE PERDA'
                                        ELSE ''
                                        END
                                       AS HISTORIC,
                                        PRODUCT.NAME AS PRODUCT_NAME,
                                        IIF( REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH>=0,REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH,0)
                                         AS PURCHASE_LENGTH,
                                        IIF(REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH<0,REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH*(-1),0)
                                         AS SELL_LENGTH,
                                       0 AS LOST_LENGTH,
                                       REL_INVENTORY_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                       PRODUCT.ID AS PRODUCT_ID,
                                       '-' AS SIGNATURE,
                                       'LOTE ' || CAST(MANUFACTURE_GROUP.NUMBER AS VARCHAR(50)) AS OBS,
                                       P1.NAME AS CHEMISTRY_NAME,
                                       MANUFACTURE.NAME AS MANUFACTURE_NAME,
				                   P1.LIST AS LIST,
                                       CAST(-1 AS SMALLINT) AS BOOK_REFERENCE,
                                       MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                       IIF( REL_INVENTORY_MANUFACTURE_GROUP.PROD_LENGTH>=0,1,2) AS OPERATION_ORDER,
                                       REL_INVENTORY_MANUFACTURE_GROUP.JUSTIFY AS JUSTIFY

                                FROM INVENTORY INNER JOIN REL_INVENTORY_MANUFACTURE_GROUP ON ( INVENTORY.ID = REL_INVENTORY_MANUFACTURE_GROUP.INVENTORY_ID AND INVENTORY.INVENTORY_TYPE=0)
                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_INVENTORY_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB
                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID
                                    
                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND INVENTORY.INVENTORY_DATE >= @START_DATE AND INVENTORY.INVENTORY_DATE <= @END_DATE

                                UNION ALL
                             
                            SELECT REL_SELL_MANUFACTURE_GROUP.ID AS ID,	
                                       2 AS OPERATION_TYPE,
                                       PRODUCT.CODE_DCB AS PRODUCT_DCB,
                                       EXTRACT(DAY FROM SELL.SELL_DATE) AS DAY_DATE,
                                       EXTRACT(MONTH FROM SELL.SELL_DATE) AS MONTH_DATE,
                                       EXTRACT(YEAR FROM SELL.SELL_DATE) AS YEAR_DATE,
                                       SELL.SELL_DATE AS OPERATION_DATE,

                                       'Paciente: ' || 
                                       IIF(P.ID IS NOT NULL, P.NAME, '-') || 
                                       ', Comprador: ' || 
                                       IIF(C.ID IS NOT NULL, C.NAME || ' (' || C.DOCUMENT_NUMBER || ' / ' || C.DOCUMENT_STATE || ')', '-')
                                       
                                       AS HISTORIC,

                                       PRODUCT.NAME AS PRODUCT_NAME,
                                       0 AS PURCHASE_LENGTH,
                                       REL_SELL_MANUFACTURE_GROUP.PROD_LENGTH AS SELL_LENGTH,
                                       0 AS LOST_LENGTH,
                                       REL_SELL_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                       PRODUCT.ID AS PRODUCT_ID,
                                       '-' AS SIGNATURE,

                                       'PRESC N. ' || PRESCRIPTION.NUMBER || ', ' ||
                                       'DATA DA PRESC. ' || EXTRACT(DAY FROM PRESCRIPTION.PRESCRIPTION_DATE) || '/' || EXTRACT(MONTH FROM PRESCRIPTION.PRESCRIPTION_DATE) || '/' || EXTRACT(YEAR FROM PRESCRIPTION.PRESCRIPTION_DATE)  || ', ' ||
                                       'PRESCRITOR(A) ' || DOCTOR.NAME || ' (' || DOCTOR.PROFESSIONAL_CONCIL || ' / ' || DOCTOR.PROFESSIONAL_REGISTER || ' / ' || DOCTOR.CONCIL_STATE || '), ' ||
                                       'LOTE ' || CAST(MANUFACTURE_GROUP.NUMBER AS VARCHAR(50)) AS OBS,

                                       P1.NAME AS CHEMISTRY_NAME,
                                       MANUFACTURE.NAME AS MANUFACTURE_NAME,
				                   P1.LIST AS LIST,
                                       CAST(-1 AS SMALLINT) AS BOOK_REFERENCE,
                                       MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                       2 AS OPERATION_ORDER,
                                       NULL AS JUSTIFY


                                FROM PRESCRIPTION   INNER JOIN REL_SELL_MANUFACTURE_GROUP ON PRESCRIPTION.ID = REL_SELL_MANUFACTURE_GROUP.PRESCRIPTION_ID
                                     INNER JOIN SELL ON SELL.ID = REL_SELL_MANUFACTURE_GROUP.SELL_ID
                                     INNER JOIN DOCTOR ON DOCTOR.ID = PRESCRIPTION.DOCTOR_ID
                                     LEFT OUTER JOIN CUSTOMER P ON P.ID = PRESCRIPTION.PATIENT_ID
                                     LEFT OUTER JOIN CUSTOMER C ON C.ID = PRESCRIPTION.CUSTOMER_ID
                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_SELL_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB
                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID                                    
                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND SELL.SELL_DATE >= @START_DATE AND SELL.SELL_DATE <= @END_DATE

                                UNION ALL

                                SELECT REL_TRANSFER_MANUFACTURE_GROUP.ID AS ID,
                                       3 AS OPERATION_TYPE,
                                       PRODUCT.CODE_DCB AS PRODUCT_DCB,
                                       EXTRACT(DAY FROM TRANSFER.TRANSFER_DATE) AS DAY_DATE,
                                       EXTRACT(MONTH FROM TRANSFER.TRANSFER_DATE) AS MONTH_DATE,
                                       EXTRACT(YEAR FROM TRANSFER.TRANSFER_DATE) AS YEAR_DATE,
                                       TRANSFER.TRANSFER_DATE AS OPERATION_DATE,
                                       
                                       'Empresa de Destino: ' || DESTINY_COMPANY.NAME || ' (' || DESTINY_COMPANY.CNPJ || ')' AS HISTORIC,
                                       
                                       PRODUCT.NAME AS PRODUCT_NAME,
                                       0 AS PURCHASE_LENGTH,
                                       REL_TRANSFER_MANUFACTURE_GROUP.PROD_LENGTH AS SELL_LENGTH,
                                       0 AS LOST_LENGTH,
                                       REL_TRANSFER_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                       PRODUCT.ID AS PRODUCT_ID,
                                       '-' AS SIGNATURE,
                                       
                                       'NOTA Nº ' || CAST(TICKET_SALE.NUMBER AS VARCHAR(20)) || ', ' ||
                                       'DATA DA NOTA ' || EXTRACT(DAY FROM TICKET_SALE.TICKET_DATE) || '/' || EXTRACT(MONTH FROM TICKET_SALE.TICKET_DATE) || '/' || EXTRACT(YEAR FROM TICKET_SALE.TICKET_DATE) || ', ' ||
                                       'LOTE ' || CAST(MANUFACTURE_GROUP.NUMBER AS VARCHAR(50)) AS OBS,
                                      
                                       P1.NAME AS CHEMISTRY_NAME,
                                       MANUFACTURE.NAME AS MANUFACTURE_NAME,
                                     P1.LIST AS LIST,
                                       CAST(-1 AS INTEGER) AS BOOK_REFERENCE,
                                       MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                       3 AS OPERATION_ORDER,
                                       NULL AS JUSTIFY

                                FROM TICKET_SALE INNER JOIN TRANSFER ON TICKET_SALE.ID = TRANSFER.TICKET_SALE_ID
                                     INNER JOIN REL_TRANSFER_MANUFACTURE_GROUP ON TRANSFER.ID = REL_TRANSFER_MANUFACTURE_GROUP.TRANSFER_ID
                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_TRANSFER_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                     INNER JOIN COMPANY DESTINY_COMPANY ON DESTINY_COMPANY.ID = TICKET_SALE.DESTINY_COMPANY_ID
                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB
                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID
                                    
                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND TRANSFER.TRANSFER_DATE >= @START_DATE AND TRANSFER.TRANSFER_DATE <= @END_DATE

                                UNION ALL

                                SELECT REL_LOST_MANUFACTURE_GROUP.ID AS ID,
                                       4 AS OPERATION_TYPE,
                                       PRODUCT.CODE_DCB AS PRODUCT_DCB,
                                       EXTRACT(DAY FROM LOST.LOST_DATE) AS DAY_DATE,
                                       EXTRACT(MONTH FROM LOST.LOST_DATE) AS MONTH_DATE,
                                       EXTRACT(YEAR FROM LOST.LOST_DATE) AS YEAR_DATE,
                                       LOST.LOST_DATE AS OPERATION_DATE,
                                       CAST(REL_LOST_MANUFACTURE_GROUP.MOTIVE AS VARCHAR(256)) AS HISTORIC,
                                       PRODUCT.NAME AS PRODUCT_NAME,
                                       0 AS PURCHASE_LENGTH,
                                       0 AS SELL_LENGTH,
                                       REL_LOST_MANUFACTURE_GROUP.PROD_LENGTH AS LOST_LENGTH,
                                       REL_LOST_MANUFACTURE_GROUP.STOCK_LENGTH AS STOCK_LENGTH,
                                       PRODUCT.ID AS PRODUCT_ID,
                                       '-' AS SIGNATURE,
                                       'LOTE ' || CAST(MANUFACTURE_GROUP.NUMBER AS VARCHAR(50)) AS OBS,
                                       P1.NAME AS CHEMISTRY_NAME,
                                       MANUFACTURE.NAME AS MANUFACTURE_NAME,
                                       P1.LIST AS LIST,
                                       CAST(-1 AS INTEGER) AS BOOK_REFERENCE,
                                       MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                       4 AS OPERATION_ORDER,
                                       NULL AS JUSTIFY


                                FROM LOST INNER JOIN REL_LOST_MANUFACTURE_GROUP ON LOST.ID = REL_LOST_MANUFACTURE_GROUP.LOST_ID
                                     INNER JOIN MANUFACTURE_GROUP ON MANUFACTURE_GROUP.ID = REL_LOST_MANUFACTURE_GROUP.MANUFACTURE_GROUP_ID
                                     INNER JOIN PRODUCT ON PRODUCT.ID = MANUFACTURE_GROUP.PRODUCT_ID
                                     INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB
                                     INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID
                                    
                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND LOST.LOST_DATE >= @START_DATE AND LOST.LOST_DATE <= @END_DATE

                                UNION ALL

                                SELECT REL_BOOK_MAN_GROUP.ID AS ID,
                                       0 AS OPERATION_TYPE,
                                       PRODUCT.CODE_DCB AS PRODUCT_DCB,
                                       EXTRACT(DAY FROM COVISA_BOOK.INITIAL_DATE) AS DAY_DATE,
                                       EXTRACT(MONTH FROM COVISA_BOOK.INITIAL_DATE) AS MONTH_DATE,
                                       EXTRACT(YEAR FROM COVISA_BOOK.INITIAL_DATE) AS YEAR_DATE,
                                       COVISA_BOOK.INITIAL_DATE AS OPERATION_DATE,
                                       '' AS HISTORIC,
                                       PRODUCT.NAME AS PRODUCT_NAME,
                                       REL_BOOK_MAN_GROUP.PROD_LENGTH AS PURCHASE_LENGTH,
                                       0 AS SELL_LENGTH,
                                       0 AS LOST_LENGTH,
                                       REL_BOOK_MAN_GROUP.PROD_LENGTH AS STOCK_LENGTH,
                                       PRODUCT.ID AS PRODUCT_ID,
                                       '-' AS SIGNATURE,
                                       'LOTE ' || CAST(MANUFACTURE_GROUP.NUMBER AS VARCHAR(50)) AS OBS,
                                       P1.NAME AS CHEMISTRY_NAME,
                                       MANUFACTURE.NAME AS MANUFACTURE_NAME,
                                       P1.LIST AS LIST,
                                       REL_BOOK_MAN_GROUP.LAST_REF AS BOOK_REFERENCE,
                                       MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                       IIF( REL_BOOK_MAN_GROUP.PROD_LENGTH>=0,1,2) AS OPERATION_ORDER,
                                       NULL AS JUSTIFY

                                FROM REL_BOOK_MAN_GROUP
                                    INNER JOIN COVISA_BOOK ON REL_BOOK_MAN_GROUP.COVISA_BOOK_ID = COVISA_BOOK.ID
                                    INNER JOIN MANUFACTURE_GROUP ON REL_BOOK_MAN_GROUP.MANUFACTURE_GROUP_ID = MANUFACTURE_GROUP.ID
                                    INNER JOIN PRODUCT ON MANUFACTURE_GROUP.PRODUCT_ID = PRODUCT.ID
                                    INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB
                                    INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID
                                    
                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND REL_BOOK_MAN_GROUP.REL_TYPE = 0 AND COVISA_BOOK.ID = @BOOK_ID 

                                UNION ALL

                                SELECT REL_BOOK_MAN_GROUP.ID AS ID,
                                       5 AS OPERATION_TYPE,
                                       PRODUCT.CODE_DCB AS PRODUCT_DCB,
                                       EXTRACT(DAY FROM COVISA_BOOK.FINAL_DATE) AS DAY_DATE,
                                       EXTRACT(MONTH FROM COVISA_BOOK.FINAL_DATE) AS MONTH_DATE,
                                       EXTRACT(YEAR FROM COVISA_BOOK.FINAL_DATE) AS YEAR_DATE,
                                       COVISA_BOOK.FINAL_DATE AS OPERATION_DATE,
                                       '' AS HISTORIC,
                                       PRODUCT.NAME AS PRODUCT_NAME,
                                       0 AS PURCHASE_LENGTH,
                                       0 AS SELL_LENGTH,
                                       0 AS LOST_LENGTH,
                                       REL_BOOK_MAN_GROUP.PROD_LENGTH AS STOCK_LENGTH,
                                       PRODUCT.ID AS PRODUCT_ID,
                                       '-' AS SIGNATURE,
                                       'LOTE ' || CAST(MANUFACTURE_GROUP.NUMBER AS VARCHAR(50)) AS OBS,
                                       P1.NAME AS CHEMISTRY_NAME,
                                       MANUFACTURE.NAME AS MANUFACTURE_NAME,
                                       P1.LIST AS LIST,
                                       REL_BOOK_MAN_GROUP.LAST_REF AS BOOK_REFERENCE,
                                       MANUFACTURE_GROUP.ID AS MANUFACTURE_GROUP_ID,
                                       5 AS OPERATION_ORDER,
                                       NULL AS JUSTIFY

                                FROM REL_BOOK_MAN_GROUP
                                    INNER JOIN COVISA_BOOK ON REL_BOOK_MAN_GROUP.COVISA_BOOK_ID = COVISA_BOOK.ID
                                    INNER JOIN MANUFACTURE_GROUP ON REL_BOOK_MAN_GROUP.MANUFACTURE_GROUP_ID = MANUFACTURE_GROUP.ID
                                    INNER JOIN PRODUCT ON MANUFACTURE_GROUP.PRODUCT_ID = PRODUCT.ID
                                    INNER JOIN PRODUCT P1 ON P1.CODE_DCB = PRODUCT.CODE_DCB
                                    INNER JOIN MANUFACTURE ON MANUFACTURE.ID = PRODUCT.MANUFACTURE_ID
                                    
                                WHERE P1.PRODUCT_TYPE = 1 AND PRODUCT.PRODUCT_TYPE = 0 AND REL_BOOK_MAN_GROUP.REL_TYPE = 1 AND COVISA_BOOK.ID = @BOOK_ID

                    ) ORDER BY PRODUCT_NAME, OPERATION_DATE, PRODUCT_NAME,OPERATION_ORDER;";

            // The date parameters here are bound to startDate and endDate, so the movement
            // branches cover only the requested period.
            DbParameter pStartDate = FactoryManager.Instance.DefaultFactory.CreateDbParameter("@START_DATE", startDate);
            // @END_DATE bounds every movement branch inclusively with <=. Because the balance
            // branches ignore both date parameters, a period lying outside the book's INITIAL_DATE
            // and FINAL_DATE still returns the book's opening and closing rows alongside whatever
            // movements fall in the period.
            DbParameter pEndDate = FactoryManager.Instance.DefaultFactory.CreateDbParameter("@END_DATE", endDate);
            // covisaBookId selects which book's REL_BOOK_MAN_GROUP rows provide the opening and
            // closing balances; an ID with no such rows still returns the period's movements, just
            // without balance rows.
            DbParameter pBookId = FactoryManager.Instance.DefaultFactory.CreateDbParameter("@BOOK_ID", covisaBookId);

            // Each date parameter is referenced by all five movement branches, each on its own
            // date column, and by neither balance branch.
            adapter.SelectCommand.Parameters.Add(pStartDate);
            // Both date parameters must be attached for the movement branches to run. Changing
            // their Value later and filling again re-reads movements for a new period while
            // keeping the same book.
            adapter.SelectCommand.Parameters.Add(pEndDate);
            // @BOOK_ID is read only by the opening and closing branches, where it is compared with
            // COVISA_BOOK.ID, so it never narrows the movement rows.
            adapter.SelectCommand.Parameters.Add(pBookId);

            // Rows are ordered by PRODUCT_NAME, then OPERATION_DATE, then OPERATION_ORDER; the
            // repeated PRODUCT_NAME key does not alter this. Each product forms one block read in
            // date order. Within it, the opening balance at INITIAL_DATE (order 1, or 2 if
            // PROD_LENGTH is negative) sorts with that date's other rows. The closing balance at
            // FINAL_DATE (order 5) follows same-dated purchases, sales, transfers and losses.
            // Products sharing a name are merged into one block by date.
            return adapter;

           
        }





    }
}
