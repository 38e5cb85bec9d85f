using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.Util;

namespace SoftwareERP.Lib.DataObjects
{
	/// <summary>
	/// Cadastro de avaliação de um software (tabela software_avaliation): o e-mail de quem avalia
	/// e a chave de segurança com que o programa se identifica.
	/// </summary>
	[DataObject]
	public class SoftwareAvaliation : SoftwareErpDataObject
	{
		public SoftwareAvaliation() : base("SOFTWARE_AVALIATION", null) {}

		public long ID
		{
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

		public string Email
		{
			get { return DataConvert.ToString(this["email"], ""); }
			set { this["email"] = value; }
		}

		public string SecurityKey
		{
			get { return DataConvert.ToString(this["security_key"], ""); }
			set { this["security_key"] = value; }
		}

		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new SoftwareAvaliation();
		}

		protected override string[] ReadOnlyFields
		{
			get { return new string[] { "ID" }; }
		}

		protected override string[] PrimaryKeyFields
		{
			get { return new string[] { "ID" }; }
		}

		/// <summary>
		/// A avaliação do produto com a chave indicada, ou null.
		/// </summary>
		public static SoftwareAvaliation SelectBySecurityKey(string strProductNamespace, string strSecurityKey)
		{
			string strSQL = "select sa.* from software_avaliation sa inner join product p on (p.id=sa.product_id) where p.product_namespace=? and sa.security_key=?";
			return First(new SoftwareAvaliation().SelectInternal(new List<SoftwareAvaliation>(), strSQL, strProductNamespace, strSecurityKey) as List<SoftwareAvaliation>);
		}

		/// <summary>
		/// A avaliação do produto com o e-mail e a chave indicados, ou null.
		/// </summary>
		public static SoftwareAvaliation SelectBySecurityKeyAndEmail(string strProductNamespace, string strEmail, string strSecurityKey)
		{
			string strSQL = "select sa.* from software_avaliation sa inner join product p on (p.id=sa.product_id) where p.product_namespace=? and sa.email=? and sa.security_key=?";
			return First(new SoftwareAvaliation().SelectInternal(new List<SoftwareAvaliation>(), strSQL, strProductNamespace, strEmail, strSecurityKey) as List<SoftwareAvaliation>);
		}

		/// <summary>
		/// Liga ao cliente as avaliações feitas com o e-mail dele.
		/// </summary>
		public static void UpdateCustomer(string strEmail, long lngCustomerID)
		{
			new SoftwareAvaliation().InternalExecuteNonQuery("update software_avaliation set customer_id=? where email=?", lngCustomerID, strEmail);
		}

		private static SoftwareAvaliation First(List<SoftwareAvaliation> lstAvaliations)
		{
			return lstAvaliations.Count > 0 ? lstAvaliations[0] : null;
		}
	}
}
