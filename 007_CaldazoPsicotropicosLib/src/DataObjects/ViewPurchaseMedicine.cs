/*
 * Wraps rows of the VW_PURCHASE_MEDICINE view as read-only typed medicine purchase records
 * carrying product, batch, supplier and ticket-sale columns. Each property converts one column of
 * the loaded row per read and writes nothing back. SelectAll returns every row, while
 * SelectByMessage narrows to a TopMessage's date window and to active products, so the two lists
 * can differ even when the window covers every date. Both selectors create a throwaway instance
 * only to call the inherited SelectInternal with an empty list to fill.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    #region Namespaces
    #endregion
    /// <summary>
    /// Data object para a view VW_PURCHASE_MEDICINE.
    /// </summary> 
    [DataObject]
    public class ViewPurchaseMedicine : PsicoDataObject
    {
        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// Construtor da classe.
        /// </summary>
        public ViewPurchaseMedicine()
            : base("VW_PURCHASE_MEDICINE")
        {
        }
        #endregion

        #region Properties
        
        /// <summary>
        /// Conversions run on each read; the numeric and date getters throw InvalidCastException on
        /// a DBNull column, while the string getters return an empty string.
        /// </summary>
        public long TopMessageID { get { return Convert.ToInt64(this["top_message_id"]); } }
        public long TicketSaleNumber { get { return Convert.ToInt64(this["TICKET_SALE_NUMBER"]); } }
        public long TicketSaleOperationType { get { return Convert.ToInt64(this["TICKET_SALE_OPERATION_TYPE"]); } }
        public DateTime TicketSaleDate { get { return Convert.ToDateTime(this["TICKET_SALE_DATE"]); } }
        public string TicketSaleOriginCNPJ { get { return Convert.ToString(this["TICKET_SALE_ORIGIN_CNPJ"]); } }
        public string TicketSaleDestinyCNPJ { get { return Convert.ToString(this["TICKET_SALE_DESTINY_CNPJ"]); } }
        public string ProductMS { get { return Convert.ToString(this["PRODUCT_MS"]); } }
        public long ManufactureGroupId { get { return Convert.ToInt64(this["MANUFACTURE_GROUP_ID"]); } }
        public string ManufactureGroupNumber { get { return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]); } }
        /// <summary>
        /// Convert.ToInt64 rounds a fractional column value to the nearest integer with halves
        /// going to even, so 2.5 reads as 2 and 3.5 as 4.
        /// </summary>
        public long PurchaseLength { get { return Convert.ToInt64(this["PURCHASE_LENGTH"]); } }
        public DateTime PurchaseDate { get { return Convert.ToDateTime(this["PURCHASE_DATE"]); } }
        public string MedicineName { get { return Convert.ToString(this["PRODUCT_NAME"]); } }
        /// <summary>
        /// The supplier name is taken from the ticket sale's origin name column, not from a
        /// supplier column.
        /// </summary>
        public string SupplierName { get { return Convert.ToString(this["TICKET_SALE_ORIGIN_NAME"]); } }
        public long ManufactureID { get { return Convert.ToInt64(this["PRODUCT_MANUFACTURE_ID"]); } }
        public long ProductID { get { return Convert.ToInt64(this["PRODUCT_ID"]); } }
        public long CorrectionId
        {
            get
            {
                // A DBNull CORRECTION_ID is returned as 0, so 0 stands for no correction and
                // cannot be told apart from a stored 0.
                if (this["CORRECTION_ID"] == DBNull.Value)
                    return 0;
                else
                    return Convert.ToInt64(this["CORRECTION_ID"]);
            }
        }
        #endregion

        #region Methods
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static List<ViewPurchaseMedicine> SelectAll()
        {
            // The as cast gives null instead of an exception if SelectInternal's result is not
            // this list type.
            return new ViewPurchaseMedicine().SelectInternal(new List<ViewPurchaseMedicine>(), "SELECT * FROM VW_PURCHASE_MEDICINE") as List<ViewPurchaseMedicine>;
        }
        [DataObjectMethod(DataObjectMethodType.Select)]

        public static List<ViewPurchaseMedicine> SelectByMessage(TopMessage topMessage)
        {
            // StartDate and EndDate fill the two placeholders in that order and both ends are
            // inclusive; the extra PRODUCT_ACTIVE = 1 condition drops rows for inactive products,
            // which the chemistry purchase view keeps. A null topMessage throws
            // NullReferenceException before the query runs.
            return new ViewPurchaseMedicine().SelectInternal(new List<ViewPurchaseMedicine>(), "SELECT * FROM VW_PURCHASE_MEDICINE WHERE ((PURCHASE_DATE >= ?) AND (PURCHASE_DATE <= ?)) AND PRODUCT_ACTIVE = 1",
                topMessage.StartDate, topMessage.EndDate) as List<ViewPurchaseMedicine>;
        }
        #endregion

        #region DataObject Members

        /// <summary>
        /// Sobrescreve o método CreateNew, que cria uma nova instância da 
        /// classe ViewPurchaseMedicine.
        /// </summary>
        /// <returns>Retorna um objeto da classe ViewPurchaseMedicine.</returns>
        public override DataObject CreateNew()
        {
            return new ViewPurchaseMedicine();
        }

        /// <summary>
        /// Sobrescreve o método que declaram quais campos são somente-leitura.
        /// </summary>
        protected override string[] ReadOnlyFields
        {
            get { return (new string[] { }); }
        }

        /// <summary>
        /// Sobrescreve o método que declaram quais campos são chaves primárias.
        /// </summary>
        protected override string[] PrimaryKeyFields
        {
            get { return (new string[] { }); }
        }

        #endregion
    }
}
