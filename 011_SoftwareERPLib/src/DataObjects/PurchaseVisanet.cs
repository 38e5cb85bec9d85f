using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.Util;

namespace SoftwareERP.Lib.DataObjects
{
	/// <summary>
	/// Transação de cartão de um pedido (tabela purchase_visanet): Tid é a identificação da
	/// transação na operadora, Ars a última mensagem dela e Captured indica a captura feita.
	/// </summary>
	[DataObject]
	public class PurchaseVisanet : SoftwareErpDataObject
	{
		public PurchaseVisanet() : base("PURCHASE_VISANET", null) {}

		public PurchaseVisanet(long lngPurchaseVisanetID) : this()
		{
			SelectInternal("SELECT * FROM purchase_visanet WHERE id=?", lngPurchaseVisanetID);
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

		public string Tid
		{
			get { return DataConvert.ToString(this["tid"], ""); }
			set { this["tid"] = value; }
		}

		public string Ars
		{
			get { return DataConvert.ToString(this["ars"], ""); }
			set { this["ars"] = value; }
		}

		public bool Captured
		{
			get { return DataConvert.ToBoolean(this["captured"], false); }
			set { this["captured"] = value; }
		}

		public DateTime CaptureDate
		{
			get { return DataConvert.ToDateTime(this["capture_date"], DateTime.MinValue); }
			set { this["capture_date"] = value; }
		}

		#endregion

		#region Metodos Sobrescritos

		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new PurchaseVisanet();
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

		#region Métodos Estáticos

		public static List<PurchaseVisanet> SelectByPurchaseID(long lngPurchaseID)
		{
			string strSQL = "select * from purchase_visanet where purchase_id=? order by id";
			return new PurchaseVisanet().SelectInternal(new List<PurchaseVisanet>(), strSQL, lngPurchaseID) as List<PurchaseVisanet>;
		}

		/// <summary>
		/// Traz para o pedido as transações feitas para pedidos que o substituíram ou que ele
		/// substituiu (purchase.old_purchase_id), para que todas as tentativas fiquem juntas.
		/// </summary>
		public static void UnionVisanetPurchases(long lngPurchaseID)
		{
			string strSQL = "update purchase_visanet set purchase_id=? where purchase_id in (select p.id from purchase p where p.old_purchase_id=?) or purchase_id in (select p.old_purchase_id from purchase p where p.id=?)";
			new PurchaseVisanet().InternalExecuteNonQuery(strSQL, lngPurchaseID, lngPurchaseID, lngPurchaseID);
		}

		/// <summary>
		/// Transações não capturadas dos pedidos na situação indicada, ordenadas por pedido.
		/// </summary>
		public static List<PurchaseVisanet> SelectPurchasesNotCaptured(Constants.EnumPurchaseStatus udtStatus, bool blnOnlyAuthorized)
		{
			string strSQL = "select x.* from purchase_visanet x inner join purchase p on (p.id=x.purchase_id) where p.status=? and (x.captured=? or x.captured is null)";

			if (blnOnlyAuthorized)
			{
				strSQL += " and x.tid is not null and x.tid<>''";
			}

			strSQL += " order by x.purchase_id, x.id";
			return new PurchaseVisanet().SelectInternal(new List<PurchaseVisanet>(), strSQL, (int)udtStatus, false) as List<PurchaseVisanet>;
		}

		#endregion
	}
}
