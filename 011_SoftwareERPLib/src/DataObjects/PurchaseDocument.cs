/*
 * Maps purchase_document rows to typed properties and can load one by id. It also lists the
 * documents still awaiting payment for one payment type within a purchase-date range, joining each
 * document to its purchase.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.Util;

namespace SoftwareERP.Lib.DataObjects
{
	/// <summary>
	/// Documento de cobrança (boleto) de um pedido (tabela purchase_document). Identifier é o
	/// número do documento no banco; Status segue Constants.EnumPurchaseStatus.
	/// </summary>
	[DataObject]
	public class PurchaseDocument : SoftwareErpDataObject
	{
		public PurchaseDocument() : base("PURCHASE_DOCUMENT", null) {}

		public PurchaseDocument(long lngPurchaseDocumentID) : this()
		{
			SelectInternal("SELECT * FROM purchase_document WHERE id=?", lngPurchaseDocumentID);
		}

		#region Propriedades

		public long ID
		{
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

		public long PurchaseID
		{
			get { return DataConvert.ToInt64(this["purchase_id"], 0L); }
			set { this["purchase_id"] = value; }
		}

		public string Identifier
		{
			get { return DataConvert.ToString(this["identifier"], ""); }
			set { this["identifier"] = value; }
		}

		/// <summary>
		/// Status is exposed as UInt64 but stored as a long. In an unchecked context a value such
		/// as 2^63 is written as long.MinValue and read back as 2^63, so the bit pattern survives
		/// the round trip.
		/// </summary>
		public UInt64 Status
		{
			get { return (UInt64)DataConvert.ToInt64(this["status"], 0L); }
			set { this["status"] = (long)value; }
		}

		public DateTime PayDate
		{
			get { return DataConvert.ToDateTime(this["pay_date"], DateTime.MinValue); }
			set { this["pay_date"] = value; }
		}

		public string Obs
		{
			get { return DataConvert.ToString(this["obs"], ""); }
			set { this["obs"] = value; }
		}

		#endregion

		#region Metodos Sobrescritos

		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new PurchaseDocument();
		}

		protected override string[] ReadOnlyFields
		{
			get { return new string[] { "ID" }; }
		}

		protected override string[] PrimaryKeyFields
		{
			get { return new string[] { "ID" }; }
		}

		#endregion

		/// <summary>
		/// Documentos aguardando pagamento da forma de pagamento indicada, de pedidos feitos
		/// entre as duas datas.
		/// </summary>
		public static List<PurchaseDocument> SelectDocumentsWaitingPayment(long lngPaymentTypeID, DateTime dtStart, DateTime dtEnd)
		{
			// Both date bounds are inclusive, so with dtEnd at midnight, purchases made later that
			// same day fall outside the range. The filter uses purchase.paymant_type_id, and rows
			// come back in document id order.
			string strSQL = "select d.* from purchase_document d inner join purchase p on (p.id=d.purchase_id) where d.status=? and p.paymant_type_id=? and p.purchase_date>=? and p.purchase_date<=? order by d.id";
			// The enum value is passed as an int, and AGUARDANDO_PAGAMENTO is the only status
			// selected.
			return new PurchaseDocument().SelectInternal(new List<PurchaseDocument>(), strSQL, (int)Constants.EnumPurchaseStatus.AGUARDANDO_PAGAMENTO, lngPaymentTypeID, dtStart, dtEnd) as List<PurchaseDocument>;
		}
	}
}
