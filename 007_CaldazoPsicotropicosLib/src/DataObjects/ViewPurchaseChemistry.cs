/*
 * Wraps rows of the VW_PURCHASE_CHEMISTRY database view as read-only typed purchase records for
 * products identified by a DCB code. Each property converts one column of the loaded row with
 * Convert on every read, and none writes back. SelectAll and SelectByMessage create a throwaway
 * instance only to reach the inherited SelectInternal, hand it an empty list to fill, and cast the
 * result back to the typed list. CreateNew gives the base class a blank instance bound to the same
 * view name.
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
    /// <summary>
    /// Data object para a view VW_PURCHASE_CHEMISTRY.
    /// </summary> 
    [DataObject]
    public class ViewPurchaseChemistry : PsicoDataObject
    {
        #region Fields
        #endregion

        #region Constructors
        /// <summary>
        /// Construtor da classe.
        /// </summary>
        public ViewPurchaseChemistry()
            : base("VW_PURCHASE_CHEMISTRY")
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Conversion happens on each read: Convert.ToInt64, ToDateTime and ToDecimal throw
        /// InvalidCastException when the column is DBNull, while the Convert.ToString getters
        /// return an empty string for DBNull.
        /// </summary>
        public long TopMessageID { get { return Convert.ToInt64(this["top_message_id"]); } }
        public long TicketSaleNumber { get { return Convert.ToInt64(this["TICKET_SALE_NUMBER"]); } }
        public long TicketSaleOperationType { get { return Convert.ToInt64(this["TICKET_SALE_OPERATION_TYPE"]); } }
        public DateTime TicketSaleDate { get { return Convert.ToDateTime(this["TICKET_SALE_DATE"]); } }
        public string TicketSaleOriginCNPJ { get { return Convert.ToString(this["TICKET_SALE_ORIGIN_CNPJ"]); } }
        public string TicketSaleDestinyCNPJ { get { return Convert.ToString(this["TICKET_SALE_DESTINY_CNPJ"]); } }
        public string CodeDCB { get { return Convert.ToString(this["PRODUCT_CODE_DCB"]); } }
        public string ManufactureGroupNumber { get { return Convert.ToString(this["MANUFACTURE_GROUP_NUMBER"]); } }
        public string SupplierCNPJ { get { return Convert.ToString(this["SUPPLIER_COMPANY_CNPJ"]); } }
        /// <summary>
        /// Kept as decimal, so fractional quantities such as 2.5 keep their digits, unlike the long
        /// PurchaseLength of the medicine purchase view.
        /// </summary>
        public decimal PurchaseLength { get { return Convert.ToDecimal(this["PURCHASE_LENGTH"]); } }
        public long PurchaseMeasureType { get { return Convert.ToInt64(this["PURCHASE_MEASURE_TYPE"]); } }
        public DateTime PurchaseDate { get { return Convert.ToDateTime(this["PURCHASE_DATE"]); } }
        public long ProductID { get { return Convert.ToInt64(this["PRODUCT_ID"]); } }
        public long CorrectionId
        {
            get
            {
                // A DBNull CORRECTION_ID is returned as 0 instead of throwing, so callers cannot
                // tell a missing correction from a stored 0.
                if (this["CORRECTION_ID"] == DBNull.Value)
                    return 0;
                else
                    return Convert.ToInt64(this["CORRECTION_ID"]);
            }
        }
        #endregion

        #region Methods
        public static List<ViewPurchaseChemistry> SelectAll()
        {
            string sql = "SELECT * FROM VW_PURCHASE_CHEMISTRY";
            ViewPurchaseChemistry obj = new ViewPurchaseChemistry();

            // The as cast yields null rather than throwing if SelectInternal returns something
            // other than this list type.
            return obj.SelectInternal(new List<ViewPurchaseChemistry>(), sql) as List<ViewPurchaseChemistry>;
        }
        /// <summary>
        /// Despite the blank line this attribute applies to SelectByMessage below; SelectAll above
        /// carries no attribute.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]

        public static List<ViewPurchaseChemistry> SelectByMessage(TopMessage topMessage)
        {
            // The two ? placeholders are filled in order, StartDate then EndDate, and both bounds
            // are inclusive: with StartDate 1 January and EndDate 31 January, rows whose
            // PURCHASE_DATE equals either value are kept. A null topMessage throws
            // NullReferenceException before any query runs.
            return new ViewPurchaseChemistry().SelectInternal(new List<ViewPurchaseChemistry>(), 
                "SELECT * FROM VW_PURCHASE_CHEMISTRY WHERE ((PURCHASE_DATE >= ?) AND (PURCHASE_DATE <= ?))",
                topMessage.StartDate, topMessage.EndDate) as List<ViewPurchaseChemistry>;
        }
        #endregion

        #region DataObject Members

        /// <summary>
        /// Sobrescreve o método CreateNew, que cria uma nova instância da 
        /// classe ViewPurchaseChemistry.
        /// </summary>
        /// <returns>Retorna um objeto da classe ViewPurchaseChemistry.</returns>
        public override DataObject CreateNew()
        {
            return new ViewPurchaseChemistry();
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
