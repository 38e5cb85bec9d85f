/*
 * Exposes rows of the VW_SELL_MEDICINE view as read-only typed medicine sale records combining
 * prescription, prescriber, customer, patient, product and batch columns, read through the
 * inherited GetValue<T> helper. Three query paths exist: SelectToGridView returns a raw DataSet
 * for grid display filtered by a search text, SelectAll fills a typed list with every row, and
 * SelectByMessage fills one with active-product sales inside a TopMessage's date window. Only
 * SelectToGridView takes DatabaseLock.SYNC_ROOT, the object the other views' grid and row queries
 * also lock; the list selectors call SelectInternal on a throwaway instance without it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using Caldazo.Psicotropicos.Lib;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    /// <summary>
    /// Data object para a view VW_SELL_MEDICINE.
    /// </summary> 
    [DataObject]
    public class ViewSellMedicine : PsicoDataObject
    {
        #region Constructors
        /// <summary>
        /// Construtor da classe.
        /// </summary>
        public ViewSellMedicine()
            : base("VW_SELL_MEDICINE")
        {
        }
        #endregion

        #region Properties

        /// <summary>
        /// Getters passing 0 as the second GetValue argument are TopMessageId, PrescriptionId,
        /// PrescriptionType, UseType, IsExtendedUse, SellLength, ManufactureId, ProductId and
        /// CorrectionId; the rest pass only the column name.
        /// </summary>
        public long TopMessageId { get { return GetValue<long>("TOP_MESSAGE_ID", 0); } }

        public long PrescriptionId { get { return GetValue<long>("PRESCRIPTION_ID", 0); } }

        public int PrescriptionType { get { return GetValue<int>("PRESCRIPTION_TYPE", 0); } }

        public string PrescriptionNumber {
            get {
                // Checking DBNull through the indexer first makes a missing prescription number
                // read as an empty string.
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

        /// <summary>
        /// The registration comes from PRODUCT_REGISTER_MS, whereas the medicine purchase view
        /// reads a PRODUCT_MS column.
        /// </summary>
        public string ProductMs { get { return GetValue<string>("PRODUCT_REGISTER_MS"); } }

        public string ManufactureGroupNumber { get { return GetValue<string>("MANUFACTURE_GROUP_NUMBER"); } }
        public int IsExtendedUse { get { return GetValue<int>("IS_EXTENDED_USE", 0); } }

        /// <summary>
        /// Sale quantities are read as whole numbers (long), unlike the decimal lengths of the
        /// chemistry sale view.
        /// </summary>
        public long SellLength { get { return GetValue<long>("PRODUCT_LENGTH", 0); } }

        public DateTime SellDate { get { return GetValue<DateTime>("SELL_DATE"); } }

        public string ProductName { get { return GetValue<string>("PRODUCT_NAME"); } }
        public long ManufactureId { get { return GetValue<long>("PRODUCT_MANUFACTURE_ID", 0); } }
        public long ProductId { get { return GetValue<long>("PRODUCT_ID", 0); } }
        public long CorrectionId
        {
            get
            {
                if (this["CORRECTION_ID"] == DBNull.Value)
                    return 0;
                else
                    return GetValue<long>("CORRECTION_ID", 0);
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Seleciona todos os registros para serem exibidos no Componente DataGridView.
        /// </summary>
        /// <returns>Retorna um DataSet.</returns>
        [DataObjectMethod(DataObjectMethodType.Select)]
        public static DataSet SelectToGridView(string strFind)
        {
            // Holding DatabaseLock.SYNC_ROOT serializes this query with the other grid and row
            // queries that lock the same object; the lock is released when the DataSet is
            // returned.
            lock (DatabaseLock.SYNC_ROOT)
            {
                StringBuilder stbSql = new StringBuilder();
                // The search text is matched against TOP_MESSAGE_ID only, and the SuperLike
                // fragment is appended straight after WHERE, so strFind becomes part of the SQL
                // text rather than a ? parameter.
                string[] names = new string[] { "TOP_MESSAGE_ID" };

                stbSql.Append(" SELECT * FROM VW_SELL_MEDICINE ");
                stbSql.Append(" WHERE ").Append(SQLFormat.SuperLike(names, strFind, SQLFormat.EnumSQLLogic.AND, SQLFormat.EnumSQLLogic.OR));

                return DataSource(stbSql.ToString());
            }
        }

        public static List<ViewSellMedicine> SelectAll()
        {
            // The as cast yields null rather than throwing if SelectInternal returns another type.
            return new ViewSellMedicine().SelectInternal(new List<ViewSellMedicine>(), "SELECT * FROM VW_SELL_MEDICINE") as List<ViewSellMedicine>;
        }
        /// <summary>
        /// This attribute applies to SelectByMessage below despite the blank line; SelectAll above
        /// has none.
        /// </summary>
        [DataObjectMethod(DataObjectMethodType.Select)]

        public static List<ViewSellMedicine> SelectByMessage(TopMessage topMessage)
        {
            // StartDate fills the first placeholder and EndDate the second, both bounds inclusive,
            // and PRODUCT_ACTIVE = 1 drops sales of inactive products; a null topMessage throws
            // NullReferenceException before querying.
            return new ViewSellMedicine().SelectInternal(new List<ViewSellMedicine>(), "SELECT * FROM VW_SELL_MEDICINE WHERE ((SELL_DATE >= ?) AND (SELL_DATE <= ?)) AND PRODUCT_ACTIVE = 1",
                topMessage.StartDate, topMessage.EndDate) as List<ViewSellMedicine>;
        }
        #endregion

        #region DataObject Members

        /// <summary>
        /// Sobrescreve o método CreateNew, que cria uma nova instância da 
        /// classe ViewSellMedicine.
        /// </summary>
        /// <returns>Retorna um objeto da classe ViewSellMedicine.</returns>
        public override DataObject CreateNew()
        {
            return new ViewSellMedicine();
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
