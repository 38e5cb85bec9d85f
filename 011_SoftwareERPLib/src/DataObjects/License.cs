using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.Util;

namespace SoftwareERP.Lib.DataObjects
{
	/// <summary>
	/// Licença de um produto de um cliente (tabela license). Length é o número de instalações
	/// (assentos) que a licença cobre.
	/// </summary>
	[DataObject]
	public class License : SoftwareErpDataObject
	{
		/// <summary>
		/// Dias acrescentados ao vencimento conforme o tipo da licença.
		/// </summary>
		public enum EnumDatePlus
		{
			TIPO_INTELLIBODY = 30
		}

		public License() : base("LICENSE", null) {}

		public License(long lngLicenseID) : this()
		{
			SelectInternal("SELECT * FROM license WHERE id=?", lngLicenseID);
		}

		#region Propriedades

		public long ID
		{
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

		public long CustomerID
		{
			get { return DataConvert.ToInt64(this["customer_id"], 0L); }
			set { this["customer_id"] = value; }
		}

		public long PurchaseID
		{
			get { return DataConvert.ToInt64(this["purchase_id"], 0L); }
			set { this["purchase_id"] = value; }
		}

		public long ProductID
		{
			get { return DataConvert.ToInt64(this["product_id"], 0L); }
			set { this["product_id"] = value; }
		}

		public int Length
		{
			get { return DataConvert.ToInt32(this["length"], 0); }
			set { this["length"] = value; }
		}

		public bool Activated
		{
			get { return DataConvert.ToBoolean(this["activated"], false); }
			set { this["activated"] = value; }
		}

		public DateTime ExpirationDate
		{
			get { return DataConvert.ToDateTime(this["expiration_date"], DateTime.MinValue); }
			set { this["expiration_date"] = value; }
		}

		public DateTime NotifiedExpiration
		{
			get { return DataConvert.ToDateTime(this["notified_expiration"], DateTime.MinValue); }
			set { this["notified_expiration"] = value; }
		}

		public string LicenseParams
		{
			get { return DataConvert.ToString(this["license_params"], ""); }
			set { this["license_params"] = value; }
		}

		#endregion

		#region Metodos Sobrescritos

		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new License();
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

		public static List<License> SelectByPurchase(long lngPurchaseID, long lngProductID)
		{
			string strSQL = "select * from license where purchase_id=? and product_id=? order by id";
			return new License().SelectInternal(new List<License>(), strSQL, lngPurchaseID, lngProductID) as List<License>;
		}

		/// <summary>
		/// Licenças do pedido cujo produto não está mais nos itens do pedido.
		/// </summary>
		public static List<License> SelectByProductsNotInPurchase(long lngPurchaseID)
		{
			string strSQL = "select * from license where purchase_id=? and product_id not in (select rpp.product_id from rel_purchase_product rpp where rpp.purchase_id=?)";
			return new License().SelectInternal(new List<License>(), strSQL, lngPurchaseID, lngPurchaseID) as List<License>;
		}

		/// <summary>
		/// Licenças ativadas do cliente para o produto que vencem depois da data indicada.
		/// </summary>
		public static List<License> SelectLicenseActivatedToProduct(long lngProductID, long lngCustomerID, DateTime dtExpiration)
		{
			string strSQL = "select * from license where product_id=? and customer_id=? and activated=? and expiration_date>?";
			return new License().SelectInternal(new List<License>(), strSQL, lngProductID, lngCustomerID, true, dtExpiration) as List<License>;
		}

		public static List<License> SelectLicenseNotAtivated(long lngProductID, long lngCustomerID)
		{
			string strSQL = "select * from license where product_id=? and customer_id=? and (activated=? or activated is null)";
			return new License().SelectInternal(new List<License>(), strSQL, lngProductID, lngCustomerID, false) as List<License>;
		}

		/// <summary>
		/// Marca como fora de uso as licenças sem acesso desde a data indicada.
		/// </summary>
		public static void SetOutUse(DateTime dtLastAccess)
		{
			string strSQL = "update license set status=? where status=? and last_access_date<?";
			new License().InternalExecuteNonQuery(strSQL, Constants.LicenseStatus.DISABLE, Constants.LicenseStatus.NORMAL, dtLastAccess);
		}

		/// <summary>
		/// Licenças em uso que vencem dentro do prazo indicado (ou já venceram), agrupadas por
		/// cliente e produto.
		/// </summary>
		public static List<License> SelectLicensesCloseToExpiration(TimeSpan tsBefore)
		{
			string strSQL = "select * from license where status=? and expiration_date<=? order by customer_id, product_id, id";
			return new License().SelectInternal(new List<License>(), strSQL, Constants.LicenseStatus.NORMAL, DateTime.Now.Add(tsBefore)) as List<License>;
		}

		/// <summary>
		/// Licenças em uso do Intellibody já vencidas, que recebem novo vencimento.
		/// </summary>
		public static List<License> SelectIntellibodyLicensesNeedUpdate()
		{
			string strSQL = "select l.* from license l inner join product p on (p.id=l.product_id) where upper(p.product_namespace) like ? and l.status=? and l.expiration_date<?";
			return new License().SelectInternal(new List<License>(), strSQL, "%INTELLIBODY%", Constants.LicenseStatus.NORMAL, DateTime.Now) as List<License>;
		}

		#endregion
	}
}
