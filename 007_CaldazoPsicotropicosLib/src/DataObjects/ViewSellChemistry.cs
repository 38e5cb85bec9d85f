/*
 * Exposes rows of the VW_SELL_CHEMISTRY view as read-only typed sale records joining prescription,
 * prescriber, customer, patient and product data for chemistry sales. Unlike the purchase views,
 * every property reads through the inherited GetValue<T> helper rather than Convert, some getters
 * passing a second argument of 0 and the customer and patient ones typed as int?, long? or short?.
 * SelectAll returns the whole view and SelectByMessage restricts it to a TopMessage's sale-date
 * window; both fill an empty list through SelectInternal on a throwaway instance. CreateNew and
 * the two empty field arrays complete the base-class overrides.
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
    /// Data object para a view VW_SELL_CHEMISTRY.
    /// </summary> 
    [DataObject]
    public class ViewSellChemistry : PsicoDataObject
    {
        #region Constructors
        /// <summary>
        /// Construtor da classe.
        /// </summary>
        public ViewSellChemistry()
            : base("VW_SELL_CHEMISTRY")
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// TopMessageId, PrescriptionId, PrescriptionType, UseType, the two sell lengths,
        /// IsExtendedUse and CorrectionId pass 0 as a second argument to GetValue; the other
        /// getters pass only the column name.
        /// </summary>
        public long TopMessageId { get { return GetValue<long>("TOP_MESSAGE_ID", 0); } }

        public long PrescriptionId { get { return GetValue<long>("PRESCRIPTION_ID", 0); } }

        public int PrescriptionType { get { return GetValue<int>("PRESCRIPTION_TYPE", 0); } }

        /// <summary>
        /// DBNull is tested through the indexer before GetValue is called, so a missing
        /// prescription number reads as an empty string.
        /// </summary>
        public string PrescriptionNumber {
            get {
                if (this["PRESCRIPTION_NUMBER"] == DBNull.Value)
                    return string.Empty;
                else
                    return GetValue<string>("PRESCRIPTION_NUMBER");
            }
        }

        public DateTime PrescriptionDate { get { return GetValue<DateTime>("PRESCRIPTION_DATE"); } }

        public string DoctorName { get { return GetValue<string>("DOCTOR_NAME"); } }
        public long DoctorProfessionalRegister { get { return GetValue<long>("DOCTOR_PROFESSIONAL_REGISTER"); } }
        public string DoctorProfessionalConcil { get { return GetValue<string>("DOCTOR_PROFESSIONAL_CONCIL"); } }
        public string DoctorConcilState { get { return GetValue<string>("DOCTOR_CONCIL_STATE"); } }

        public int UseType { get { return GetValue<int>("USE_TYPE", 0); } }
 
        public string CustomerName { get { return GetValue<string>("CUSTOMER_NAME"); } }
        /// <summary>
        /// These getters are typed nullable, so callers should test HasValue; reading .Value when
        /// it holds no value throws InvalidOperationException.
        /// </summary>
        public int? CustomerDocumentType { get { return GetValue<int?>("CUSTOMER_DOCUMENT_TYPE"); } }
        public string CustomerDocumentNumber { get { return GetValue<string>("CUSTOMER_DOCUMENT_NUMBER"); } }
        public string CustomerDispatcher { get { return GetValue<string>("CUSTOMER_DISPATCHER"); } }
        public string CustomerDocumentState { get { return GetValue<string>("CUSTOMER_DOCUMENT_STATE"); } }
        public long? CustomerId { get { return GetValue<long?>("CUSTOMER_ID"); } }

        public long? PatientId { get { return GetValue<long?>("PATIENT_ID"); } }
        public string PatientName { get { return GetValue<string>("PATIENT_NAME"); } }
        public int? PatientAge { get { return GetValue<int?>("PATIENT_AGE"); } }
        public short? PatientAgeUnit { get { return GetValue<short?>("PATIENT_AGE_UNIT"); } }
        public short? PatientGender { get { return GetValue<short?>("PATIENT_GENDER"); } }
        public string PatientCid { get { return GetValue<string>("PATIENT_CID"); } }

        public string CodeDcb { get { return GetValue<string>("PRODUCT_CODE_DCB"); } }
        public string SupplierCnpj { get { return GetValue<string>("SUPPLIER_CNPJ"); } }

        /// <summary>
        /// Property names differ from their columns: the sell measure types read
        /// PRODUCT_MEASURE_TYPE and PRODUCT_SUB_MEASURE_TYPE, and the sell lengths below read
        /// PRODUCT_LENGTH and PRODUCT_SUB_LENGTH.
        /// </summary>
        public int SellMeasureType { get { return GetValue<int>("PRODUCT_MEASURE_TYPE"); } }
        public int SellSubMeasureType { get { return GetValue<int>("PRODUCT_SUB_MEASURE_TYPE"); } }

        /// <summary>
        /// Lengths are decimal here, so fractional amounts such as 0.25 keep their digits.
        /// </summary>
        public decimal SellLength { get { return GetValue<decimal>("PRODUCT_LENGTH", 0); } }
        public decimal SellSubLength { get { return GetValue<decimal>("PRODUCT_SUB_LENGTH", 0); } }

        public string ManufactureGroupNumber { get { return GetValue<string>("MANUFACTURE_GROUP_NUMBER"); } }
        public int IsExtendedUse { get { return GetValue<int>("IS_EXTENDED_USE", 0); } }

        public DateTime SellDate { get { return GetValue<DateTime>("SELL_DATE"); } }

        public long ProductId { get { return GetValue<long>("PRODUCT_ID"); } }

        public long CorrectionId
        {
            get
            {
                // A DBNull CORRECTION_ID returns 0 before GetValue is reached, so 0 means no
                // correction.
                if (this["CORRECTION_ID"] == DBNull.Value)
                    return 0;
                else
                    return GetValue<long>("CORRECTION_ID", 0);
            }
        }
        #endregion

        #region Methods
        public static List<ViewSellChemistry> SelectAll()
        {
            // The as cast returns null rather than throwing if the filled result is not this list
            // type.
            return new ViewSellChemistry().SelectInternal(new List<ViewSellChemistry>(), "SELECT * FROM VW_SELL_CHEMISTRY") as List<ViewSellChemistry>;
        }
        /// <summary>
        /// Though separated by a blank line, this attribute marks SelectByMessage below; SelectAll
        /// above has none.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]

        public static List<ViewSellChemistry> SelectByMessage(TopMessage topMessage)
        {
            // Filters on SELL_DATE with StartDate and EndDate bound in that order, both inclusive;
            // no product-activity condition is applied, unlike the medicine sale view. A null
            // topMessage throws NullReferenceException.
            return new ViewSellChemistry().SelectInternal(new List<ViewSellChemistry>(), "SELECT * FROM VW_SELL_CHEMISTRY WHERE ((SELL_DATE >= ?) AND (SELL_DATE <= ?))",
                topMessage.StartDate, topMessage.EndDate) as List<ViewSellChemistry>;
        }
        #endregion

        #region DataObject Members

        /// <summary>
        /// Sobrescreve o método CreateNew, que cria uma nova instância da 
        /// classe ViewSellChemistry.
        /// </summary>
        /// <returns>Retorna um objeto da classe ViewSellChemistry.</returns>
        public override DataObject CreateNew()
        {
            return new ViewSellChemistry();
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
