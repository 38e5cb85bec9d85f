/*
 * Read-only row of the VW_TRANSFER_CHEMISTRY view, one per chemistry transfer. Each property
 * converts a column fetched through the base indexer, and the static queries fill lists through
 * SelectInternal. SelectByMessage narrows the rows to the date span of a TopMessage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects {
    /// <summary>
    /// View that contains basic transference information for chemistry products
    /// </summary>
    [DataObject]
    public class ViewTransferChemistry : PsicoDataObject {
        public ViewTransferChemistry() : base("VW_TRANSFER_CHEMISTRY") {
        }

        /// <summary>
        /// Columns other than CORRECTION_ID are converted without a DBNull check, so they must be
        /// non-null; Convert throws on DBNull.
        /// </summary>
        public long TopMessageID {
            get { return Convert.ToInt64(this["top_message_id"]); }
        }

        public long TicketSaleNumber {
            get { return Convert.ToInt64(this["TICKET_SALE_NUMBER"]); }
        }

        public long TicketSaleOperationType {
            get { return Convert.ToInt64(this["TICKET_SALE_OPERATION_TYPE"]); }
        }

        public DateTime TicketSaleDate {
            get { return Convert.ToDateTime(this["TICKET_SALE_DATE"]); }
        }

        public string TicketSaleOriginCNPJ {
            get { return Convert.ToString(this["TICKET_SALE_ORIGIN_CNPJ"]); }
        }

        public string TicketSaleDestinyCNPJ {
            get { return Convert.ToString(this["TICKET_SALE_DESTINY_CNPJ"]); }
        }

        public string CodeDCB {
            get { return Convert.ToString(this["PRODUCT_CODE_DCB"]); }
        }

        public string ManufactureGroupNumber {
            get { return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]); }
        }

        public string SupplierCNPJ {
            get { return Convert.ToString(this["SUPPLIER_CNPJ"]); }
        }

        /// <summary>
        /// Decimal here, so fractional quantities survive, unlike the whole-number length of the
        /// medicine view.
        /// </summary>
        public decimal TransferLength {
            get { return Convert.ToDecimal(this["TRANSFER_LENGTH"]); }
        }

        public long TransferMeasureType {
            get { return Convert.ToInt64(this["TRANSFER_MEASURE_TYPE"]); }
        }

        public long ProductID {
            get { return Convert.ToInt64(this["PRODUCT_ID"]); }
        }

        public DateTime TransferDate {
            get { return Convert.ToDateTime(this["TRANSFER_DATE"]); }
        }

        /// <summary>
        /// A null correction becomes 0, so 0 means the row has no correction.
        /// </summary>
        public long CorrectionId {
            get {
                if (this["CORRECTION_ID"] == DBNull.Value) {
                    return 0;
                }
                return Convert.ToInt64(this["CORRECTION_ID"]);
            }
        }

        

        /// <summary>
        /// A throwaway instance only gives access to SelectInternal; the as cast yields null if the
        /// returned object is not this list type.
        /// </summary>
        public static List<ViewTransferChemistry> SelectAll() {
            var obj = new ViewTransferChemistry();
            return obj.SelectInternal(new List<ViewTransferChemistry> (),
                                      "SELECT * FROM VW_TRANSFER_CHEMISTRY") as List<ViewTransferChemistry>;
        }

        /// <summary>
        /// Both bounds are inclusive: a row dated exactly EndDate is kept, and one a second later
        /// is not. The ? markers are filled in order, StartDate then EndDate. A null topMessage
        /// throws before the query runs.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewTransferChemistry> SelectByMessage(TopMessage topMessage) {
            var obj = new ViewTransferChemistry();
            return obj.SelectInternal(new List<ViewTransferChemistry>(),
                                      "SELECT * FROM VW_TRANSFER_CHEMISTRY " +
                                      "WHERE ((TRANSFER_DATE >= ?) AND (TRANSFER_DATE <= ?))",
                                      topMessage.StartDate, topMessage.EndDate) as List<ViewTransferChemistry>;
        }

        /// <summary>
        /// Returns a fresh instance of this view for the base class.
        /// </summary>
        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew() {
            return new ViewTransferChemistry();
        }

        /// <summary>
        /// Empty arrays: the view declares no read-only or key columns.
        /// </summary>
        protected override string[] ReadOnlyFields {
            get { return new string[] { }; }
        }

        protected override string[] PrimaryKeyFields {
            get { return new string[] { }; }
        }
    }
}
