/*
 * Maps a row of paymant_type, spelled as the table is, to its ID and configuration string, and can
 * load one row by id.
 */
using System;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.Util;

namespace SoftwareERP.Lib.DataObjects
{
	/// <summary>
	/// Forma de pagamento (tabela paymant_type). StringConfig guarda a configuração do meio de
	/// pagamento como "chave=valor&amp;chave=valor" (lida por Util.Convert.StringToCollection).
	/// </summary>
	[DataObject]
	public class PaymentType : SoftwareErpDataObject
	{
		public PaymentType() : base("PAYMANT_TYPE", null) {}

		public PaymentType(long lngPaymentTypeID) : this()
		{
			// The id fills the single ? placeholder.
			SelectInternal("SELECT * FROM paymant_type WHERE id=?", lngPaymentTypeID);
		}

		public long ID
		{
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

		public string StringConfig
		{
			// An absent configuration reads as an empty string, which holds no key=value pairs.
			get { return DataConvert.ToString(this["string_config"], ""); }
			set { this["string_config"] = value; }
		}

		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new PaymentType();
		}

		protected override string[] ReadOnlyFields
		{
			get { return new string[] { "ID" }; }
		}

		protected override string[] PrimaryKeyFields
		{
			get { return new string[] { "ID" }; }
		}
	}
}
