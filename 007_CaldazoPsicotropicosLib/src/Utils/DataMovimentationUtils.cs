/*
 * Records stock movements of medicines and chemistry products (purchases, sales, transfers, losses
 * and inventory adjustments) by calling Firebird stored procedures, and removes them again. Each
 * confirm method sends its arguments in order to one selectable procedure and returns its first
 * row, renamed to shared column names. Each remove method deletes the matching import ticket and
 * then runs the paired removal procedure. VerifyStockChange checks, before an edit is saved, that
 * moving or resizing a movement would not push a batch's stock below zero. The remaining methods
 * rebuild inventory adjustments between consolidated inventories and merge several adjustments of
 * one day into one. All database calls run under the shared DatabaseLock.SYNC_ROOT lock.
 */
#region library
using System;
using System.Data;
using FirebirdSql.Data.FirebirdClient;
using System.Data.OleDb;
using System.Text;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using ControlsLib.Speedometer;
#endregion

namespace Caldazo.Psicotropicos.Lib.Utils
{
    /// <summary>
    /// Stateless collection of static helpers; it holds no fields, so every call relies only on its
    /// arguments and on database state.
    /// </summary>
    public class DataMovimentationUtils
    {
        /// <summary>
        /// Operation codes matched against the OPERATION_TYPE column in RemoveOldCorrections. The
        /// remove methods pass a different, zero-based kind to ImportMovimentationTicket.Select: 0
        /// purchase, 1 sell, 2 transfer, 3 lost.
        /// </summary>
        public enum EnumMovimentationType
        {
            Purchase = 1,
            Sell = 2,
            Transfer = 3,
            Lost = 4
        }

        /// <summary>
        /// Records a medicine purchase for one manufacture group through proc_purchase_medicine and
        /// returns the procedure's first output row, or null when it returns none (FirstOrDefault).
        /// in_rpmg_id and in_previous are passed through unchanged to the procedure, which decides
        /// how they are used.
        /// </summary>
        public static DataObjectRow ConfirmPurchaseMedicine(
            long in_ticket_sale_destiny_id,
            long in_ticket_sale_origin_id,
            int in_ticket_sale_operation_type,
            string in_serial_number_ticket,
            DateTime in_ticket_sale_date,
            long in_ticket_sale_number,
            DateTime in_purchase_date,
            long in_manufacture_group_id,
            long in_manufacture_group_product_id,
            string in_manufacture_group_number,
            DateTime in_manufacture_group_maturity,
            decimal in_rpmg_product_length,
            long in_rpmg_id,
            int in_previous)
        {
            // Holds the process-wide database lock for the whole call, so this query never
            // overlaps another call made under the same lock on another thread.
            lock (DatabaseLock.SYNC_ROOT)
            {
                // The fourteen ? placeholders bind by position, so the argument list below must
                // keep the procedure's input order and count; adding a parameter means adding a
                // placeholder too. The out_ columns are aliased to names shared by the other
                // confirm methods (document_number, operation, id, product_length, operation_type,
                // operation_date), so callers can read any movement's result row with the same
                // keys.
                return (from r in DataObjectRow.Select(@"select out_document_number as document_number,
                         out_operation as operation,
                         out_product_id as product_id,
                         out_product_name as product_name,
                         out_manufacture_group_number as manufacture_group_number,
                         out_manufacture_group_id as manufacture_group_id,
                         out_id as id,
                         out_product_length as product_length,
                         out_operation_type as operation_type,
                         out_operation_date as operation_date
                  from proc_purchase_medicine(?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
                            in_ticket_sale_destiny_id,
                            in_ticket_sale_origin_id,
                            in_ticket_sale_operation_type,
                            in_serial_number_ticket,
                            in_ticket_sale_date,
                            in_ticket_sale_number,
                            in_purchase_date,
                            in_manufacture_group_id,
                            in_manufacture_group_product_id,
                            in_manufacture_group_number,
                            in_manufacture_group_maturity,
                            in_rpmg_product_length,
                            in_rpmg_id,
                            in_previous)
                        select r).FirstOrDefault();
            }
        }

        /// <summary>
        /// Same as ConfirmPurchaseMedicine but for chemistry products: it also takes
        /// in_measure_type, sent between the batch number and its maturity, and calls
        /// proc_purchase_Chemistry.
        /// </summary>
        public static DataObjectRow ConfirmPurchaseChemistry(
            long in_ticket_sale_destiny_id,
            long in_ticket_sale_origin_id,
            int in_ticket_sale_operation_type,
            string in_serial_number_ticket,
            DateTime in_ticket_sale_date,
            long in_ticket_sale_number,
            DateTime in_purchase_date,
            long in_manufacture_group_id,
            long in_manufacture_group_product_id,
            string in_manufacture_group_number,
            int in_measure_type,
            DateTime in_manufacture_group_maturity,
            decimal in_rpmg_product_length,
            long in_rpmg_id,
            int in_previous)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Fifteen placeholders for fifteen arguments; the result adds a measure_type
                // column to the shared set of aliases.
                return (from r in DataObjectRow.Select(@"select out_document_number as document_number,
                         out_operation as operation,
                         out_product_id as product_id,
                         out_product_name as product_name,
                         out_manufacture_group_number as manufacture_group_number,
                         out_manufacture_group_id as manufacture_group_id,
                         out_id as id,
                         out_product_length as product_length,
                         out_operation_type as operation_type,
                         out_operation_date as operation_date,
                         out_measure_type as measure_type
                  from proc_purchase_Chemistry(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
                            in_ticket_sale_destiny_id,
                            in_ticket_sale_origin_id,
                            in_ticket_sale_operation_type,
                            in_serial_number_ticket,
                            in_ticket_sale_date,
                            in_ticket_sale_number,
                            in_purchase_date,
                            in_manufacture_group_id,
                            in_manufacture_group_product_id,
                            in_manufacture_group_number,
                            in_measure_type,
                            in_manufacture_group_maturity,
                            in_rpmg_product_length,
                            in_rpmg_id,
                            in_previous)
                        select r).FirstOrDefault();
            }
        }

        /// <summary>
        /// Records a prescription sale of a medicine through proc_sell_medicine, passing customer,
        /// prescription, patient and batch data, and returns the first result row or null.
        /// </summary>
        public static DataObjectRow ConfirmSellMedicine(
            DateTime in_sell_date,
            long in_doctor_id,
            long in_customer_id,
            string in_customer_name,
            int in_customer_document_type,
            string in_customer_document_number,
            string in_customer_dispatcher,
            string in_customer_document_state,
            string in_customer_address,
            long in_prescription_id,
            string in_prescription_number,
            DateTime in_prescription_date,
            int in_prescription_type,
            int in_prescription_use_type,
            long in_manufacture_group_id,
            string in_manufacture_group_number,
            long in_product_id,
            long in_rsmg_id,
            decimal in_rsmg_product_length,
            decimal in_rsmg_prescription_length,
            decimal in_rsmg_product_sub_length,
            int in_rsmg_sub_mesuare_type,
            int in_previous,
            long in_patient_id,
            string in_patient_name,
            string in_patient_address,
            string in_prescription_state)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // For sales the shared aliases are filled from other columns: document_number
                // holds the prescription number and operation holds the customer name, so a caller
                // reading these keys gets those values. The 27 placeholders must stay aligned with
                // the 27 arguments below.
                return (from r in DataObjectRow.Select(@"select out_prescription_number as document_number,    
                         out_customer_name as operation,
                         out_product_id as product_id,
                         out_product_name as product_name,
                         out_manufacture_group_number as manufacture_group_number,
                         out_manufacture_group_id as manufacture_group_id,
                         out_rsmg_id as id,
                         out_rsmg_product_length as product_length,
                         out_operation_type as operation_type,
                         out_sell_date as operation_date


                  from proc_sell_medicine(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
                            in_sell_date,
                            in_doctor_id,
                            in_customer_id,
                            in_customer_name,
                            in_customer_document_type,
                            in_customer_document_number,
                            in_customer_dispatcher,
                            in_customer_document_state,
                            in_customer_address,
                            in_prescription_id,
                            in_prescription_number,
                            in_prescription_date,
                            in_prescription_type,
                            in_prescription_use_type,
                            in_manufacture_group_id,
                            in_manufacture_group_number,
                            in_product_id,
                            in_rsmg_id,
                            in_rsmg_product_length,
                            in_rsmg_prescription_length,
                            in_rsmg_product_sub_length,
                            in_rsmg_sub_mesuare_type,
                            in_previous,
                            in_patient_id,
                            in_patient_name,
                            in_patient_address,
                            in_prescription_state)
                        select r).FirstOrDefault();
            }
        }


        /// <summary>
        /// Chemistry counterpart of ConfirmSellMedicine; it also sends in_measure_type and
        /// in_full_length, for 29 positional arguments in total to proc_sell_chemistry.
        /// </summary>
        public static DataObjectRow ConfirmSellChemistry(
            DateTime in_sell_date,
            long in_doctor_id,
            long in_customer_id,
            string in_customer_name,
            int in_customer_document_type,
            string in_customer_document_number,
            string in_customer_dispatcher,
            string in_customer_document_state,
            string in_customer_address,
            long in_prescription_id,
            string in_prescription_number,
            DateTime in_prescription_date,
            int in_prescription_type,
            int in_prescription_use_type,
            long in_manufacture_group_id,
            string in_manufacture_group_number,
            int in_measure_type,
            long in_product_id,
            long in_rsmg_id,
            decimal in_full_length,
            decimal in_rsmg_product_length,
            decimal in_rsmg_prescription_length,
            decimal in_rsmg_product_sub_length,
            int in_rsmg_sub_measure_type,
            int in_previous,
            long in_patient_id,
            string in_patient_name,
            string in_patient_address,
            string in_prescription_state)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Unlike the medicine sale, the quantity comes back as prod_full_length (from
                // out_full_length), not product_length, so callers must read a different key for
                // chemistry sales.
                return (from r in DataObjectRow.Select(@"select out_prescription_number as document_number,    
                         out_customer_name as operation,
                         out_product_id as product_id,
                         out_product_name as product_name,
                         out_manufacture_group_number as manufacture_group_number,
                         out_manufacture_group_id as manufacture_group_id,
                         out_rsmg_id as id,
                         out_full_length as prod_full_length,
                         out_operation_type as operation_type,
                         out_sell_date as operation_date


                  from proc_sell_chemistry(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?)",
                            in_sell_date,
                            in_doctor_id,
                            in_customer_id,
                            in_customer_name,
                            in_customer_document_type,
                            in_customer_document_number,
                            in_customer_dispatcher,
                            in_customer_document_state,
                            in_customer_address,
                            in_prescription_id,
                            in_prescription_number,
                            in_prescription_date,
                            in_prescription_type,
                            in_prescription_use_type,
                            in_manufacture_group_id,
                            in_manufacture_group_number,
                            in_measure_type,
                            in_product_id,
                            in_rsmg_id,
                            in_full_length,
                            in_rsmg_product_length,
                            in_rsmg_prescription_length,
                            in_rsmg_product_sub_length,
                            in_rsmg_sub_measure_type,
                            in_previous,
                            in_patient_id,
                            in_patient_name,
                            in_patient_address,
                            in_prescription_state)
                        select r).FirstOrDefault();
            }
        }

        /// <summary>
        /// Records a medicine loss (with its motive code) through proc_lost_medicine and returns
        /// the first result row or null.
        /// </summary>
        public static DataObjectRow ConfirmLostMedicine(
            DateTime in_lost_date,
            long in_manufacture_group_id,
            string in_manufacture_group_number,
            long in_product_id,
            int in_rlmg_motive,
            decimal in_rlmg_product_length,
            long in_rlmg_id,
            int in_previous)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // For losses, document_number carries the product's out_product_register_ms value
                // and operation carries the loss motive, keeping the same keys callers use for the
                // other movement types.
                return (from r in DataObjectRow.Select(@"select out_product_register_ms as document_number,    
                         out_rlmg_motive as operation,
                         out_product_id as product_id,
                         out_product_name as product_name,
                         out_manufacture_group_number as manufacture_group_number,
                         out_manufacture_group_id as manufacture_group_id,
                         out_rlmg_id as id,
                         out_rlmg_product_length as product_length,
                         out_operation_type as operation_type,
                         out_lost_date as operation_date


                  from proc_lost_medicine(?,?,?,?,?,?,?,?)",
                            in_lost_date,
                            in_manufacture_group_id,
                            in_manufacture_group_number,
                            in_product_id,
                            in_rlmg_motive,
                            in_rlmg_product_length,
                            in_rlmg_id,
                            in_previous)
                        select r).FirstOrDefault();
            }
        }

        /// <summary>
        /// Chemistry counterpart of ConfirmLostMedicine; it adds in_measure_type after the batch
        /// number and returns it as measure_type.
        /// </summary>
        public static DataObjectRow ConfirmLostChemistry(
            DateTime in_lost_date,
            long in_manufacture_group_id,
            string in_manufacture_group_number,
            int in_measure_type,
            long in_product_id,
            int in_rlmg_motive,
            decimal in_rlmg_product_length,
            long in_rlmg_id,
            int in_previous)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Nine placeholders for nine arguments; the order matches the parameter list, with
                // in_measure_type fourth.
                return (from r in DataObjectRow.Select(@"select out_product_register_ms as document_number,    
                         out_rlmg_motive as operation,
                         out_product_id as product_id,
                         out_product_name as product_name,
                         out_manufacture_group_number as manufacture_group_number,
                         out_measure_type as measure_type,
                         out_manufacture_group_id as manufacture_group_id,
                         out_rlmg_id as id,
                         out_rlmg_product_length as product_length,
                         out_operation_type as operation_type,
                         out_lost_date as operation_date


                  from proc_lost_chemistry(?,?,?,?,?,?,?,?,?)",
                            in_lost_date,
                            in_manufacture_group_id,
                            in_manufacture_group_number,
                            in_measure_type,
                            in_product_id,
                            in_rlmg_motive,
                            in_rlmg_product_length,
                            in_rlmg_id,
                            in_previous)
                        select r).FirstOrDefault();
            }
        }

        /// <summary>
        /// Records a medicine transfer through proc_transfer_medicine. It takes the same inputs as
        /// the medicine purchase minus the batch maturity, and the id and quantity come back from
        /// the out_rtmg_ columns.
        /// </summary>
        public static DataObjectRow ConfirmTransferMedicine(
        long in_ticket_sale_destiny_id,
        long in_ticket_sale_origin_id,
        int in_ticket_sale_operation_type,
        string in_serial_number_ticket,
        DateTime in_ticket_sale_date,
        long in_ticket_sale_number,
        DateTime in_purchase_date,
        long in_manufacture_group_id,
        long in_manufacture_group_product_id,
        string in_manufacture_group_number,
        decimal in_rpmg_product_length,
        long in_rpmg_id,
        int in_previous)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                return (from r in DataObjectRow.Select(@"select out_document_number as document_number,
                         out_operation as operation,
                         out_product_id as product_id,
                         out_product_name as product_name,
                         out_manufacture_group_number as manufacture_group_number,
                         out_manufacture_group_id as manufacture_group_id,
                         out_rtmg_id as id,
                         out_rtmg_product_length as product_length,
                         out_operation_type as operation_type,
                         out_transfer_date as operation_date
                  from proc_transfer_medicine(?,?,?,?,?,?,?,?,?,?,?,?,?)",
                            in_ticket_sale_destiny_id,
                            in_ticket_sale_origin_id,
                            in_ticket_sale_operation_type,
                            in_serial_number_ticket,
                            in_ticket_sale_date,
                            in_ticket_sale_number,
                            in_purchase_date,
                            in_manufacture_group_id,
                            in_manufacture_group_product_id,
                            in_manufacture_group_number,
                            in_rpmg_product_length,
                            in_rpmg_id,
                            in_previous)
                        select r).FirstOrDefault();
            }
        }

        /// <summary>
        /// Records a chemistry transfer through proc_transfer_chemistry. Unlike the medicine
        /// transfer it takes no serial number, takes in_transfer_date instead of a purchase date,
        /// and adds in_measure_type.
        /// </summary>
        public static DataObjectRow ConfirmTransferChemistry(
           long in_ticket_sale_destiny_id,
           long in_ticket_sale_origin_id,
           int in_ticket_sale_operation_type,
           DateTime in_ticket_sale_date,
           long in_ticket_sale_number,
           DateTime in_transfer_date,
           long in_manufacture_group_id,
           long in_manufacture_group_product_id,
           string in_manufacture_group_number,
           int in_measure_type,
           decimal in_rpmg_product_length,
           long in_rpmg_id,
           int in_previous)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Thirteen placeholders for thirteen arguments; measure_type is returned in
                // addition to the shared aliases.
                return (from r in DataObjectRow.Select(@"select out_document_number as document_number,
                         out_operation as operation,
                         out_product_id as product_id,
                         out_product_name as product_name,
                         out_manufacture_group_number as manufacture_group_number,
                         out_manufacture_group_id as manufacture_group_id,
                         out_rtmg_id as id,
                         out_rtmg_product_length as product_length,
                         out_operation_type as operation_type,
                         out_transfer_date as operation_date,
                         out_measure_type as measure_type
                  from proc_transfer_chemistry(?,?,?,?,?,?,?,?,?,?,?,?,?)",
                            in_ticket_sale_destiny_id,
                            in_ticket_sale_origin_id,
                            in_ticket_sale_operation_type,
                            in_ticket_sale_date,
                            in_ticket_sale_number,
                            in_transfer_date,
                            in_manufacture_group_id,
                            in_manufacture_group_product_id,
                            in_manufacture_group_number,
                            in_measure_type,
                            in_rpmg_product_length,
                            in_rpmg_id,
                            in_previous)
                        select r).FirstOrDefault();
            }
        }

        /// <summary>
        /// Undoes a medicine purchase: first deletes the import ticket linked to the record (kind
        /// 0), if one exists, then runs the removal procedure.
        /// </summary>
        public static void RemovePurchaseMedicine(long in_rpmg_id, int in_previous)
        {
            // The ticket lookup and deletion run before and outside the database lock; only the
            // procedure call below is serialized.
            ImportMovimentationTicket item = ImportMovimentationTicket.Select(0, in_rpmg_id);
            if (item != null)
                item.Delete();

            // The procedure receives the record id and the in_previous flag positionally, in that
            // order.
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(@"execute procedure PROC_PURCHASE_MEDICINE_REMOVE ?,?",
                    in_rpmg_id, in_previous);
            }
        }

        /// <summary>
        /// Undoes a medicine sale: deletes the linked import ticket of kind 1, if any, then runs
        /// PROC_SELL_MEDICINE_REMOVE.
        /// </summary>
        public static void RemoveSellMedicine(long in_rsmg_id, int in_previous)
        {
            ImportMovimentationTicket item = ImportMovimentationTicket.Select(1, in_rsmg_id);
            if (item != null)
                item.Delete();

            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(@"execute procedure PROC_SELL_MEDICINE_REMOVE ?,?",
                    in_rsmg_id, in_previous);
            }
        }

        /// <summary>
        /// Undoes a medicine loss: deletes the linked import ticket of kind 3, if any, then runs
        /// PROC_LOST_MEDICINE_REMOVE.
        /// </summary>
        public static void RemoveLostMedicine(long in_rlmg_id, int in_previous)
        {
            ImportMovimentationTicket item = ImportMovimentationTicket.Select(3, in_rlmg_id);
            if (item != null)
                item.Delete();

            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(@"execute procedure PROC_LOST_MEDICINE_REMOVE ?,?",
                    in_rlmg_id, in_previous);
            }
        }

        /// <summary>
        /// Undoes a medicine transfer: deletes the linked import ticket of kind 2, if any, then
        /// runs PROC_TRANSFER_MEDICINE_REMOVE.
        /// </summary>
        public static void RemoveTransferMedicine(long in_rtmg_id, int in_previous)
        {
            ImportMovimentationTicket item = ImportMovimentationTicket.Select(2, in_rtmg_id);
            if (item != null)
                item.Delete();

            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(@"execute procedure PROC_TRANSFER_MEDICINE_REMOVE ?,?",
                    in_rtmg_id, in_previous);
            }
        }

        /// <summary>
        /// Undoes a chemistry sale; it uses the same ticket kind 1 as the medicine sale, so the
        /// ticket is found by kind and id alone.
        /// </summary>
        public static void RemoveSellChemistry(long in_rsmg_id, int in_previous)
        {
            ImportMovimentationTicket item = ImportMovimentationTicket.Select(1, in_rsmg_id);
            if (item != null)
                item.Delete();

            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(@"execute procedure PROC_SELL_CHEMISTRY_REMOVE ?,?",
                    in_rsmg_id, in_previous);
            }
        }

        /// <summary>
        /// Undoes a chemistry purchase; the parameter is named in_rsmg_id but is used as the
        /// purchase record id with ticket kind 0.
        /// </summary>
        public static void RemovePurchaseChemistry(long in_rsmg_id, int in_previous)
        {
            ImportMovimentationTicket item = ImportMovimentationTicket.Select(0, in_rsmg_id);
            if (item != null)
                item.Delete();

            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(@"execute procedure PROC_PURCHASE_CHEMISTRY_REMOVE ?,?",
                    in_rsmg_id, in_previous);
            }
        }

        /// <summary>
        /// Undoes a chemistry loss with ticket kind 3, then runs PROC_LOST_CHEMISTRY_REMOVE.
        /// </summary>
        public static void RemoveLostChemistry(long in_rsmg_id, int in_previous)
        {
            ImportMovimentationTicket item = ImportMovimentationTicket.Select(3, in_rsmg_id);
            if (item != null)
                item.Delete();

            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(@"execute procedure PROC_LOST_CHEMISTRY_REMOVE ?,?",
                    in_rsmg_id, in_previous);
            }
        }

        /// <summary>
        /// Undoes a chemistry transfer with ticket kind 2, then runs
        /// PROC_TRANSFER_CHEMISTRY_REMOVE.
        /// </summary>
        public static void RemoveTransferChemistry(long in_rsmg_id, int in_previous)
        {
            ImportMovimentationTicket item = ImportMovimentationTicket.Select(2, in_rsmg_id);
            if (item != null)
                item.Delete();

            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(@"execute procedure PROC_TRANSFER_CHEMISTRY_REMOVE ?,?",
                    in_rsmg_id, in_previous);
            }
        }

        /// <summary>
        /// Recomputes stock through PROC_UPDATE_STOCK for the given operation date, passed through
        /// untyped as the procedure's single argument, and prints how long it took.
        /// </summary>
        public static void SetStockLengthByProduct(object objOperationDate)
        {
            // The timer starts before the lock is taken, so the printed time includes any wait for
            // other database calls holding it.
            ExecuteSpeedometer speed = new ExecuteSpeedometer("********UPDATE_STOCK********");
            speed.SetStart();

            lock (DatabaseLock.SYNC_ROOT)
            {
                // Only the procedure call is locked; printing the timing happens after the lock is
                // released.
                DataObjectRow.ExecuteNonQuery(@"execute procedure PROC_UPDATE_STOCK(?);", objOperationDate);
            }

            speed.SetEnd();
            speed.Print();
        }

        /// <summary>
        /// Records an inventory adjustment for a medicine batch through proc_inventory_medicine and
        /// returns its first result row or null. JoinInventoryAdjustmentsInDate calls it to write
        /// one merged adjustment per day.
        /// </summary>
        public static DataObjectRow ConfirmInventoryAdjustmentMedicine(
            DateTime in_inventory_date,
            long in_manufacture_group_id,
            string in_manufacture_group_number,
            DateTime in_manufacture_group_maturity_date,
            long in_product_id,
            decimal in_rimg_product_length,
            string in_justify,
            long in_rimg_id,
            int in_previous,
            short in_inventory_operation_type,
            short in_inventory_movimentation_type)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // Arguments go in the procedure's order, which places in_rimg_id before
                // in_rimg_product_length, unlike the method's parameter order. The justification
                // is sent as UTF-8 bytes, so in_justify must not be null: Encoding.GetBytes throws
                // on a null string.
                return (from r in DataObjectRow.Select(@"select out_product_id as product_id,
                         out_product_name as product_name,
                         out_manufacture_group_number as manufacture_group_number,
                         out_manufacture_group_id as manufacture_group_id,
                         out_rimg_id as id,
                         out_rimg_product_length as product_length,
                         out_operation_type as operation_type,
                         out_operation_date as operation_date


                  from proc_inventory_medicine(?,?,?,?,?,?,?,?,?,?,?)",
                            in_inventory_date,
                            in_manufacture_group_id,
                            in_manufacture_group_number,
                            in_manufacture_group_maturity_date,
                            in_product_id,
                            in_rimg_id,
                            in_rimg_product_length,
                            in_previous,
                            Encoding.UTF8.GetBytes(in_justify),
                            in_inventory_operation_type,
                            in_inventory_movimentation_type)
                        select r).FirstOrDefault();
            }
        }

        /// <summary>
        /// Chemistry counterpart of ConfirmInventoryAdjustmentMedicine; it also sends the measure
        /// type and an origin ticket id to proc_inventory_chemistry, for thirteen arguments.
        /// </summary>
        public static DataObjectRow ConfirmInventoryAdjustmentChemistry(
            DateTime in_inventory_date,
            long in_manufacture_group_id,
            string in_manufacture_group_number,
            DateTime in_manufacture_group_maturity_date,
            long in_product_id,
            int in_measure_type,
            long in_ticket_sale_origin_id,
            decimal in_rimg_product_length,
            string in_justify,
            long in_rimg_id,
            int in_previous,
            short in_inventory_operation_type,
            short in_inventory_movimentation_type)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                // As in the medicine version, in_rimg_id is bound before the quantity and the
                // justification is sent as UTF-8 bytes.
                return (from r in DataObjectRow.Select(@"select out_product_id as product_id,
                         out_product_name as product_name,
                         out_manufacture_group_number as manufacture_group_number,
                         out_manufacture_group_id as manufacture_group_id,
                         out_rimg_id as id,
                         out_rimg_product_length as product_length,
                         out_operation_type as operation_type,
                         out_operation_date as operation_date


                  from proc_inventory_chemistry(?,?,?,?,?,?,?,?,?,?,?,?,?)",
                            in_inventory_date,
                            in_manufacture_group_id,
                            in_manufacture_group_number,
                            in_manufacture_group_maturity_date,
                            in_product_id,
                            in_measure_type,
                            in_ticket_sale_origin_id,
                            in_rimg_id,
                            in_rimg_product_length,
                            in_previous,
                            Encoding.UTF8.GetBytes(in_justify),
                            in_inventory_operation_type,
                            in_inventory_movimentation_type)
                        select r).FirstOrDefault();
            }
        }

        /// <summary>
        /// Convenience overload that checks the stock up to the latest possible date
        /// (DateTime.MaxValue) and without a transaction.
        /// </summary>
        public static Boolean VerifyStockChange(long lngManufactureGroupID, ref DateTime dtMovDate, decimal dcmLength
            , long lngPreviousManufactureGroupID, DateTime dtPreviousMovDate, decimal dcmPreviousLength)
        {
            // dtMovDate is passed by ref so a violation date found by the full overload reaches
            // this caller.
            return VerifyStockChange(lngManufactureGroupID, ref dtMovDate, dcmLength
                , lngPreviousManufactureGroupID, dtPreviousMovDate, dcmPreviousLength, DateTime.MaxValue);
        }

        /// <summary>
        /// Decides whether changing a movement from (previous batch, date, quantity) to (new batch,
        /// date, quantity) keeps every day's stock at zero or above. Quantities are signed:
        /// positive adds stock, negative removes it. On failure it returns false and overwrites
        /// dtMovDate with the first date whose stock would turn negative, as reported by
        /// ManufactureGroup.GetNegativeStockDate, which returns DateTime.MinValue when it finds
        /// none.
        /// </summary>
        public static Boolean VerifyStockChange(long lngManufactureGroupID, ref DateTime dtMovDate, decimal dcmLength
            , long lngPreviousManufactureGroupID, DateTime dtPreviousMovDate, decimal dcmPreviousLength
            , DateTime dtMaxDateCheck, IDbTransaction transaction = null)
        {
            // Same batch before and after: only the change in quantity and the shift in date need
            // checking.
            if (lngManufactureGroupID == lngPreviousManufactureGroupID)
            {
                // Batch id 0 has no stock history to check, so only the sign matters: a
                // non-negative quantity passes and a negative one fails.
                if (lngManufactureGroupID == 0)
                    return dcmLength >= 0m;

                // Net change of the edit. Example: previous -8, new -5 gives delta 3, which gives
                // stock back; previous 8, new 5 gives delta -3, which takes 3 units away from the
                // batch.
                decimal dcmDelta = dcmLength - dcmPreviousLength;
                if (dcmDelta < 0m)
                {
                    // A negative delta lowers stock from the movement date onward, so the range up
                    // to dtMaxDateCheck is checked with the delta applied.
                    DateTime dtVioleteDate = ManufactureGroup.GetNegativeStockDate(dtMovDate, dtMaxDateCheck.Date, lngManufactureGroupID, dcmDelta, transaction);
                    // Any date later than MinValue means a violation was found; that date is
                    // handed back through dtMovDate.
                    if (dtVioleteDate > DateTime.MinValue)
                    {
                        dtMovDate = dtVioleteDate;
                        return false;
                    }   
                }

                //Conferir se a quantidade lançada não viola um lançamento posterior que aconteceu no mesmo dia de outro tipo.
                if (dtMovDate == dtPreviousMovDate)
                    return true;

                // Moving an outgoing movement to an earlier date also takes its full quantity out
                // of the days between the new date and the day before the old date, which the
                // delta check above did not cover.
                if (dtMovDate < dtPreviousMovDate && dcmLength < 0m)
                {
                    // The range ends one day before the previous date because from that date
                    // onward the movement was already counted.
                    DateTime dtVioleteDate = ManufactureGroup.GetNegativeStockDate(dtMovDate, dtPreviousMovDate.AddDays(-1), lngManufactureGroupID, dcmLength, transaction);
                    if (dtVioleteDate > DateTime.MinValue)
                    {
                        dtMovDate = dtVioleteDate;
                        return false;
                    }
                }

                // Moving an incoming movement to a later date removes its stock from the days
                // between the old date and the day before the new one. The case where delta is
                // negative is skipped here because it was already checked from dtMovDate.
                if (dtMovDate > dtPreviousMovDate && dcmLength >= 0m && dcmDelta >= 0m)
                {
                    // The previous quantity is negated to simulate that stock missing over the
                    // gap. Example: +10 moved from day 1 to day 5 checks days 1 to 4 with -10.
                    DateTime dtVioleteDate = ManufactureGroup.GetNegativeStockDate(dtPreviousMovDate, dtMovDate.AddDays(-1), lngManufactureGroupID, -dcmPreviousLength, transaction);
                    if (dtVioleteDate > DateTime.MinValue)
                    {
                        dtMovDate = dtVioleteDate;
                        return false;
                    }
                }
            }
            //Movimentação que foi alterada para outro lote
            else
            {
                // The movement leaves the old batch: negating its previous quantity gives what the
                // old batch gains or loses. Example: a previous sale of -4 becomes +4 back to the
                // old batch, while a previous purchase of +4 becomes -4 taken from it.
                dcmPreviousLength = dcmPreviousLength * -1;
                // If the new batch gains or keeps stock and the old batch also gains, no stock can
                // fall, so the edit is accepted at once.
                if (dcmLength >= 0m && dcmPreviousLength >= 0m)
                    return true;

                // New batch loses stock: check it from the new date onward.
                if (dcmLength < 0m)
                {
                    // A negative quantity cannot be placed on batch id 0, so that case is rejected
                    // without a query.
                    if (lngManufactureGroupID == 0)
                        return false;

                    DateTime dtVioleteDate = ManufactureGroup.GetNegativeStockDate(dtMovDate, dtMaxDateCheck.Date, lngManufactureGroupID, dcmLength, transaction);
                    if (dtVioleteDate > DateTime.MinValue)
                    {
                        dtMovDate = dtVioleteDate;
                        return false;
                    }
                }

                // Old batch loses stock because an incoming movement left it: check it from the
                // previous date onward.
                if (dcmPreviousLength < 0m)
                {
                    // The old batch with id 0 cannot be checked and is rejected; its violation
                    // date, if found, is still returned through dtMovDate.
                    if (lngPreviousManufactureGroupID == 0)
                        return false;

                    DateTime dtVioleteDate = ManufactureGroup.GetNegativeStockDate(dtPreviousMovDate, dtMaxDateCheck.Date, lngPreviousManufactureGroupID, dcmPreviousLength, transaction);
                    if (dtVioleteDate > DateTime.MinValue)
                    {
                        dtMovDate = dtVioleteDate;
                        return false;
                    }
                }
            }

            // Reached when no check found a date with negative stock.
            return true;
        }

        /// <summary>
        /// Rebuilds batch stock from the consolidated confirmed inventory, passing null as the
        /// filter and 0 as the second argument, as ManufactureGroup.UpdateStockByInventory expects.
        /// </summary>
        public static void RecalcStock()
        {
            ManufactureGroup.UpdateStockByInventory(Inventory.SelectConsolidedInventoryConfirmed(null), 0);
        }

        /// <summary>
        /// Makes each consolidated inventory consistent with the one before it by adding adjustment
        /// entries. If movements exist before the first inventory, it first creates a system
        /// opening inventory the day before the earliest movement. Then, for each pair of
        /// neighbouring inventories in list order, it records the batch differences as adjustments
        /// dated at the later inventory.
        /// </summary>
        public static void AdjustmentMovimentationsBetweenInventories()
        {
            // Earliest movement date of each of the two views; the smaller one is used so the
            // opening inventory precedes movements of both kinds.
            DateTime minDate1 = ViewMedicine.GetFistMovimentationDate();
            DateTime minDate2 = ViewChemistry.GetFistMovimentationDate();

            DateTime minDate = minDate1 < minDate2 ? minDate1 : minDate2;

            // The loop below pairs list[i] with list[i + 1], so the list's order determines which
            // inventory counts as earlier.
            var list = Inventory.SelectAllConsolidatedInventory();

            // An opening inventory is only needed when the first inventory comes after the
            // earliest movement; an empty list skips both this block and the loop.
            if (list.Count > 0 && list[0].InventoryDate > minDate)
            {
                // The opening inventory is dated one day before the earliest movement, so that
                // movement falls after it; it is flagged as generated by the system and confirmed.
                Inventory inventory = new Inventory{ InventoryDate = minDate.AddDays(-1), InventorySubType = Inventory.InventorySubTypes.GeneratedBySystem, InventoryType = 10, Confirmed = 1};
                inventory.Insert();

                // Each generated inventory also gets an Operation row pointing at it with its
                // date.
                Operation op = new Operation { InventoryId = inventory.Id, OperationDate = inventory.InventoryDate, Op = 5L };
                op.Insert();

                // Compares the new opening inventory with the first existing one; each returned
                // row carries a batch id, a signed delta, a measure type and an optional supplier.
                List<DataObjectRow> result = ManufactureGroup.SelectDifferencesBetweenInventories(inventory.Id, list[0].Id);

                foreach (DataObjectRow row in result)
                {
                    RelInventoryManufactureGroup rel = new RelInventoryManufactureGroup();

                    decimal dcmDelta = Convert.ToDecimal(row["delta"]);
                    // Only positive deltas become opening quantities; zero or negative differences
                    // are not written to the opening inventory.
                    if (dcmDelta > 0)
                    {
                        rel.InventoryId = inventory.Id;
                        rel.ManufactureGroupId = Convert.ToInt64(row["id"]);
                        rel.ProductLength = dcmDelta;
                        // A missing measure type is stored as 0, and the supplier is set only when
                        // the column is not DBNull.
                        rel.MeasureType = row["measure_type"] != System.DBNull.Value ? Convert.ToInt64(row["measure_type"]) : 0;
                        if (row["supplier_company_id"] != System.DBNull.Value)
                            rel.SupplierId = Convert.ToInt64(row["supplier_company_id"]);
                        rel.Insert();
                    }
                }

                // Putting the opening inventory at the front makes the loop below also compare it
                // with the first real inventory.
                list.Insert(0, inventory);
            }

            // Stops one before the end because each step reads list[i + 1]; a list of zero or one
            // inventory runs no step.
            for (int i = 0; i < list.Count - 1; i++)
            {
                List<DataObjectRow> result = ManufactureGroup.SelectDifferencesBetweenInventories(list[i].Id, list[i + 1].Id);

                if (result.Count > 0)
                {
                    // Reuses the adjustment inventory already on the later inventory's date; an Id
                    // of 0 or less means none exists yet, and the returned object is filled in and
                    // inserted.
                    Inventory inventoryAdjustment = Inventory.SelectAdjustmentInventoryByDate(list[i + 1].InventoryDate);
                    if (inventoryAdjustment.Id <= 0)
                    {
                        inventoryAdjustment.InventoryDate = list[i + 1].InventoryDate;
                        inventoryAdjustment.InventoryType = 0;
                        inventoryAdjustment.InventorySubType = Inventory.InventorySubTypes.GeneratedBySystem;
                        inventoryAdjustment.Confirmed = 1;
                        inventoryAdjustment.Insert();

                        Operation op = new Operation { InventoryId = inventoryAdjustment.Id, OperationDate = inventoryAdjustment.InventoryDate, Op = 4L };
                        op.Insert();
                    }

                    foreach (DataObjectRow row in result)
                    {
                        // Every difference becomes an adjustment with operation type 2; a delta of
                        // zero or more is stored as movimentation type 1 and a negative one as 2,
                        // keeping the signed delta as the quantity. Example: delta -3 gives type 2
                        // with length -3.
                        RelInventoryManufactureGroup rel = new RelInventoryManufactureGroup
                            {
                                InventoryId = inventoryAdjustment.Id,
                                ManufactureGroupId = Convert.ToInt64(row["id"]),
                                OperationType = 2L,
                                MovimentationType = Convert.ToDecimal(row["delta"]) >= 0 ? 1 : 2,
                                ProductLength = Convert.ToDecimal(row["delta"]),
                                MeasureType =  row["measure_type"] != System.DBNull.Value ? Convert.ToInt64(row["measure_type"]) : 0
                            };
                        if (row["supplier_company_id"] != System.DBNull.Value)
                            rel.SupplierId = Convert.ToInt64(row["supplier_company_id"]);

                        rel.Insert();
                    }
                }
            }
        }

        /// <summary>
        /// Chemistry-only variant of AdjustmentMovimentationsBetweenInventories: the opening date
        /// comes from chemistry movements alone, measure type and supplier are read from each
        /// batch, no Operation rows are written and no inventory subtype is set.
        /// </summary>
        public static void AdjustmentChemistryBetweenInventories()
        {
            DateTime minDate = ViewChemistry.GetFistMovimentationDate();

            var list = Inventory.SelectAllConsolidatedInventory();

            // Same condition as in the combined method: only when the first consolidated inventory
            // is later than the earliest chemistry movement.
            if (list.Count > 0 && list[0].InventoryDate > minDate)
            {
                Inventory inventory = new Inventory { InventoryDate = minDate.AddDays(-1), InventoryType = 10, Confirmed = 1 };
                inventory.Insert();

                List<DataObjectRow> result = ManufactureGroup.SelectDifferencesBetweenInventories(inventory.Id, list[0].Id);

                foreach (DataObjectRow row in result)
                {
                    decimal dcmDelta = Convert.ToDecimal(row["delta"]);
                    if (dcmDelta > 0)
                    {
                        // Loads the batch to copy its measure type and supplier, instead of
                        // reading them from the difference row.
                        ManufactureGroupChemistry mg = new ManufactureGroupChemistry(Convert.ToInt64(row["id"]));

                        RelInventoryManufactureGroup rel = new RelInventoryManufactureGroup
                        {
                            InventoryId = inventory.Id,
                            ManufactureGroupId = Convert.ToInt64(row["id"]),
                            MeasureType = mg.MeasureType,
                            SupplierId = mg.SupplierID,
                            ProductLength = dcmDelta
                        };
                        rel.Insert();
                    }
                }

                // Adds the opening inventory at the front so the pairwise loop also covers the gap
                // up to the first real inventory.
                list.Insert(0, inventory);
            }

            for (int i = 0; i < list.Count - 1; i++)
            {
                List<DataObjectRow> result = ManufactureGroup.SelectDifferencesBetweenInventories(list[i].Id, list[i + 1].Id);

                if (result.Count > 0)
                {
                    // Finds or creates the adjustment inventory on the later inventory's date, as
                    // in the combined method.
                    Inventory inventoryAdjustment = Inventory.SelectAdjustmentInventoryByDate(list[i + 1].InventoryDate);
                    if (inventoryAdjustment.Id <= 0)
                    {
                        inventoryAdjustment.InventoryDate = list[i + 1].InventoryDate;
                        inventoryAdjustment.InventoryType = 0;
                        inventoryAdjustment.Confirmed = 1;
                        inventoryAdjustment.Insert();
                    }

                    foreach (DataObjectRow row in result)
                    {
                        ManufactureGroupChemistry mg = new ManufactureGroupChemistry(Convert.ToInt64(row["id"]));

                        RelInventoryManufactureGroup rel = new RelInventoryManufactureGroup
                        {
                            InventoryId = inventoryAdjustment.Id,
                            ManufactureGroupId = Convert.ToInt64(row["id"]),
                            SupplierId = mg.SupplierID,
                            MeasureType = mg.MeasureType,
                            OperationType = 2L,
                            MovimentationType = Convert.ToDecimal(row["delta"]) >= 0 ? 1 : 2,
                            ProductLength = Convert.ToDecimal(row["delta"])
                        };
                        rel.Insert();
                    }
                }
            }
        }

        /// <summary>
        /// Finds every (inventory, batch) pair with more than one adjustment row and merges the
        /// adjustments of that batch on that inventory's date into one.
        /// </summary>
        public static void JoinInventoryAdjustments()
        {
            // Groups REL_INVENTORY_MANUFACTURE_GROUP by inventory and batch, keeps groups with
            // more than one row, and joins INVENTORY to obtain each group's date; COUNT is quoted
            // because it is used as a column name.
            const string SQL = @"SELECT REL.""COUNT"", REL.MANUFACTURE_GROUP_ID, REL.INVENTORY_ID, INVENTORY.INVENTORY_DATE FROM (
  SELECT
   COUNT(MANUFACTURE_GROUP_ID) AS ""COUNT"",
   MANUFACTURE_GROUP_ID,
   INVENTORY_ID
   FROM REL_INVENTORY_MANUFACTURE_GROUP
   GROUP BY INVENTORY_ID, MANUFACTURE_GROUP_ID
) REL INNER JOIN INVENTORY
   ON INVENTORY.ID = REL.INVENTORY_ID
WHERE REL.""COUNT"" > 1";

            List<DataObjectRow> result;

            lock(DatabaseLock.SYNC_ROOT)
            {
                result = DataObjectRow.Select(SQL);
            }

            // Only the batch id and inventory date are passed on; the merge itself works by date
            // and batch, not by inventory id.
            foreach (DataObjectRow row in  result)
            {
                int intCount = ((object)row["COUNT"]).To<int>();
                long lngManufactureGroup = ((object)row["MANUFACTURE_GROUP_ID"]).To<long>();
                long lngInventoryId = ((object)row["INVENTORY_ID"]).To<long>();
                JoinInventoryAdjustmentsInDate(((object)row["INVENTORY_DATE"]).To<DateTime>(), lngManufactureGroup);
            }
        }

        /// <summary>
        /// Replaces all of a batch's adjustments on one day with a single adjustment of their
        /// summed quantity. Example: +4 and -6 give total -2, recorded as one Sell-type correction
        /// of -2; if they cancel to 0, the day's adjustments are deleted and nothing is written.
        /// </summary>
        public static void JoinInventoryAdjustmentsInDate(DateTime dateTime, long lngManufactureGroup)
        {
            // The total and the justifications are read before the delete below, because
            // afterwards the rows they come from are gone.
            decimal total = RelInventoryManufactureGroup.SelectTotalAdjustmentsByDay(dateTime, lngManufactureGroup);
            string justify = GetAllAdjustmentJustifyByDate(dateTime, lngManufactureGroup);

            RelInventoryManufactureGroup.DeleteAllAdjustmentsByDay(dateTime, lngManufactureGroup);
            // The new entry is sent with an empty batch number, maximum maturity date, product 0,
            // record id 0 and in_previous 1. A total of zero or more is recorded as a Purchase
            // correction, a negative one as a Sell correction.
            if(total != 0)
                ConfirmInventoryAdjustmentMedicine(dateTime, lngManufactureGroup, String.Empty, DateTime.MaxValue, 0, total, justify, 0, 1
                    , (short)Constants.CorrectionOperationTypes.Inventory, total >= 0 ? (short)Constants.CorrectionMovimentationTypes.Purchase : (short)Constants.CorrectionMovimentationTypes.Sell);
        }

        /// <summary>
        /// Joins the non-empty justifications of a batch's adjustments on one day, one per line,
        /// keeping the order returned by SelectAdjustmentsByDay.
        /// </summary>
        private static string GetAllAdjustmentJustifyByDate(DateTime dateTime, long lngManufactureGroup)
        {
            List<RelInventoryManufactureGroup> lstResult = RelInventoryManufactureGroup.SelectAdjustmentsByDay(dateTime, lngManufactureGroup);
            StringBuilder sbJustify = new StringBuilder();
            foreach (RelInventoryManufactureGroup rel in lstResult)
            {
                // Skips empty justifications so the merged text has no blank lines; each kept one
                // is followed by a line break.
                if (!rel.Justify.Equals(String.Empty))
                    sbJustify.AppendLine(rel.Justify);
            }
            return sbJustify.ToString();
        }

        /// <summary>
        /// Chemistry variant of JoinInventoryAdjustmentsInDate: the caller supplies the measure
        /// type and origin ticket, and the merged entry gets an empty justification instead of
        /// combined text.
        /// </summary>
        public static void JoinInventoryAdjustmentsChemistryInDate(DateTime dateTime, long lngManufactureGroup, int measureType, long ticketSaleOriginId)
        {
            decimal total = RelInventoryManufactureGroup.SelectTotalAdjustmentsByDay(dateTime, lngManufactureGroup);

            RelInventoryManufactureGroup.DeleteAllAdjustmentsByDay(dateTime, lngManufactureGroup);
            // Same sign rule as the medicine merge; a zero total leaves the day with no adjustment
            // at all.
            if (total != 0)
                ConfirmInventoryAdjustmentChemistry(dateTime, lngManufactureGroup, String.Empty, DateTime.MaxValue, 0, measureType, ticketSaleOriginId, total, String.Empty, 0, 1
                    , (short)Constants.CorrectionOperationTypes.Inventory, total >= 0 ? (short)Constants.CorrectionMovimentationTypes.Purchase : (short)Constants.CorrectionMovimentationTypes.Sell);
        }

        /// <summary>
        /// Removes a medicine inventory adjustment through its procedure; unlike the other removals
        /// it deletes no import ticket first.
        /// </summary>
        public static void RemoveAdjutmentInventoryMedicine(long in_rimg_id, int in_previous)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(@"execute procedure PROC_INVENTORY_MEDICINE_REMOVE ?,?",
                    in_rimg_id, in_previous);
            }
        }

        /// <summary>
        /// Removes a chemistry inventory adjustment through its procedure, also without touching
        /// import tickets.
        /// </summary>
        public static void RemoveAdjutmentInventoryChemistry(long in_rimg_id, int in_previous)
        {
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery(@"execute procedure PROC_INVENTORY_CHEMISTRY_REMOVE ?,?",
                    in_rimg_id, in_previous);
            }
        }

        /// <summary>
        /// Deletes every purchase, sale, transfer or loss record that carries a non-zero correction
        /// id, from both the medicine and the chemistry views.
        /// </summary>
        public static void RemoveOldCorrections()
        {
            StringBuilder sbSQL = new StringBuilder();
            // UNION removes duplicate (id, operation type) pairs, so a record appearing
            // identically in both views is deleted only once.
            sbSQL.Append(" SELECT       ID, OPERATION_TYPE FROM VW_MEDICINE  WHERE  (CORRECTION_ID IS NOT NULL AND CORRECTION_ID <> 0) ");
            sbSQL.Append(" UNION SELECT ID, OPERATION_TYPE FROM VW_CHEMISTRY WHERE  (CORRECTION_ID IS NOT NULL AND CORRECTION_ID <> 0) ");

            List<DataObjectRow> lstData;

            lock (DatabaseLock.SYNC_ROOT)
            {
                lstData = DataObjectRow.Select(sbSQL.ToString());
            }

            foreach (DataObjectRow row in lstData)
            {
                // The casts unbox directly, so operation_type must arrive as an int and id as a
                // long or the cast throws; types other than the four enum values are skipped.
                switch ((int)row["operation_type"])
                {
                    case (int)EnumMovimentationType.Purchase:
                        // Each operation type maps to its own relation class, which is built from
                        // the id and deleted.
                        new RelPurchaseManufactureGroup((long)row["id"]).Delete();
                        break;
                    case (int)EnumMovimentationType.Sell:
                        new RelSellManufactureGroup((long)row["id"]).Delete();
                        break;
                    case (int)EnumMovimentationType.Transfer:
                        new RelTransferManufactureGroup((long)row["id"]).Delete();
                        break;
                    case (int)EnumMovimentationType.Lost:
                        new RelLostManufactureGroup((long)row["id"]).Delete();
                        break;
                }
            }
        }

    }
}
