/*
 * Read-only row of the VW_TRANSFER_MEDICINE view, describing one medicine transfer with its ticket
 * sale, product and manufacture group data. Properties convert columns read through the base
 * indexer, and the static queries fill lists through SelectInternal. Unlike the chemistry view,
 * SelectByMessage also drops rows whose product is not active.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;


using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects {
    /// <summary>
    /// View that contains basic transference information for medicine products
    /// </summary>
    [DataObject]
    public class ViewTransferMedicine : PsicoDataObject {
        public ViewTransferMedicine()
            : base("VW_TRANSFER_MEDICINE") {
        }

        /// <summary>
        /// Every column except CORRECTION_ID is converted without a DBNull check, so a null value
        /// there makes Convert throw.
        /// </summary>
        public long TopMessageId {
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

        public string ProductMs {
            get { return Convert.ToString(this["PRODUCT_MS"]); }
        }

        public long ManufactureGroupId {
            get { return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]); }
        }

        public string ManufactureGroupNumber {
            get { return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]); }
        }

        /// <summary>
        /// Whole units stored as a long; a fractional value in the column would be rounded by
        /// Convert.ToInt64, for example 2.5 becomes 2.
        /// </summary>
        public long TransferLength {
            get { return Convert.ToInt64(this["TRANSFER_LENGTH"]); }
        }

        public DateTime TransferDate {
            get { return Convert.ToDateTime(this["TRANSFER_DATE"]); }
        }

        public string ProductName {
            get { return Convert.ToString(this["PRODUCT_NAME"]); }
        }

        public string TicketSaleOriginName {
            get { return Convert.ToString(this["TICKET_SALE_ORIGIN_NAME"]); }
        }

        public string TicketSaleDestinyName {
            get { return Convert.ToString(this["TICKET_SALE_DESTINY_NAME"]); }
        }

        public long ManufactureId {
            get { return Convert.ToInt64(this["PRODUCT_MANUFACTURE_ID"]); }
        }

        public long ProductId {
            get { return Convert.ToInt64(this["PRODUCT_ID"]); }
        }

        /// <summary>
        /// DBNull maps to 0, which stands for no correction.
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
        /// Returns every row, whether or not the product is active; the as cast gives null if
        /// SelectInternal returns another type.
        /// </summary>
        public static List<ViewTransferMedicine> SelectAll() {
            var obj = new ViewTransferMedicine();
            return obj.SelectInternal(new List<ViewTransferMedicine>(), 
                                      "SELECT * FROM VW_TRANSFER_MEDICINE") as List<ViewTransferMedicine>;
        }

        /// <summary>
        /// Keeps rows whose TRANSFER_DATE lies between the message's StartDate and EndDate, both
        /// inclusive, and whose PRODUCT_ACTIVE equals 1. For example, an inactive product moved
        /// inside the span is left out here but still returned by SelectAll.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewTransferMedicine> SelectByMessage(TopMessage topMessage) {
            var obj = new ViewTransferMedicine();
            return obj.SelectInternal(new List<ViewTransferMedicine>(), 
                                      "SELECT * FROM VW_TRANSFER_MEDICINE " +
                                      "WHERE ((TRANSFER_DATE >= ?) AND (TRANSFER_DATE <= ?)) AND PRODUCT_ACTIVE = 1", 
                                      topMessage.StartDate, topMessage.EndDate) as List<ViewTransferMedicine>;
        }

        /// <summary>
        /// Returns a fresh instance of this view for the base class.
        /// </summary>
        public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew() {
            return new ViewTransferMedicine();
        }

        /// <summary>
        /// The view declares no read-only or key columns.
        /// </summary>
        protected override string[] ReadOnlyFields {
            get { return new string[] { }; }
        }

        protected override string[] PrimaryKeyFields {
            get { return new string[] { }; }
        }
    }
}
