/*
 * Maps call_service rows to typed properties and adds two searches over the table. The id
 * constructor loads one row through SelectInternal with a positional ? parameter.
 * SelectByStatusAndCutommer returns typed objects, while SelectByFindCustomer builds its WHERE
 * clause step by step and returns an untyped DataSet through SoftwareErpDataObjectRow.DataSource.
 * The getters pass 0, an empty string or DateTime.MinValue to DataConvert as the default for each
 * column.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using Bridevan.Biblioteca.DatabaseLib.Util;

namespace SoftwareERP.Lib.DataObjects
{
	/// <summary>
	/// Chamado do atendimento (tabela call_service). Status segue Constants.CALLSERVICE_STATUS,
	/// MyType a origem (Constants.CallServiceInputType) e Nature a natureza
	/// (Constants.CallServiceNature).
	/// </summary>
	[DataObject]
	public class CallService : SoftwareErpDataObject
	{
		public CallService() : base("CALL_SERVICE", null) {}

		/// <summary>
		/// Loads the row whose id matches; the value fills the single ? placeholder.
		/// </summary>
		public CallService(long lngCallServiceID) : this()
		{
			SelectInternal("SELECT * FROM call_service WHERE id=?", lngCallServiceID);
		}

		#region Propriedades

		public long ID
		{
			get { return DataConvert.ToInt64(this["ID"], 0L); }
			set { this["ID"] = value; }
		}

		public long EmployeeID
		{
			get { return DataConvert.ToInt64(this["employee_id"], 0L); }
			set { this["employee_id"] = value; }
		}

		public long CustomerID
		{
			get { return DataConvert.ToInt64(this["customer_id"], 0L); }
			set { this["customer_id"] = value; }
		}

		public long LicenseID
		{
			get { return DataConvert.ToInt64(this["license_id"], 0L); }
			set { this["license_id"] = value; }
		}

		public long CompanyID
		{
			get { return DataConvert.ToInt64(this["company_id"], 0L); }
			set { this["company_id"] = value; }
		}

		public long CategoryId
		{
			get { return DataConvert.ToInt64(this["category_id"], 0L); }
			set { this["category_id"] = value; }
		}

		public int Status
		{
			get { return DataConvert.ToInt32(this["status"], 0); }
			set { this["status"] = value; }
		}

		public int MyType
		{
			get { return DataConvert.ToInt32(this["my_type"], 0); }
			set { this["my_type"] = value; }
		}

		public int Nature
		{
			get { return DataConvert.ToInt32(this["nature"], 0); }
			set { this["nature"] = value; }
		}

		public string ContactName
		{
			get { return DataConvert.ToString(this["contact_name"], ""); }
			set { this["contact_name"] = value; }
		}

		public string Email
		{
			get { return DataConvert.ToString(this["email"], ""); }
			set { this["email"] = value; }
		}

		public string Telephone
		{
			get { return DataConvert.ToString(this["telephone"], ""); }
			set { this["telephone"] = value; }
		}

		public string Title
		{
			get { return DataConvert.ToString(this["title"], ""); }
			set { this["title"] = value; }
		}

		public string DataHidden
		{
			get { return DataConvert.ToString(this["data_hidden"], ""); }
			set { this["data_hidden"] = value; }
		}

		/// <summary>
		/// The date columns pass DateTime.MinValue as their default, so an unset CreateDate,
		/// EstimateFinishDate or FinishDate reads as a date earlier than any real one.
		/// </summary>
		public DateTime CreateDate
		{
			get { return DataConvert.ToDateTime(this["create_date"], DateTime.MinValue); }
			set { this["create_date"] = value; }
		}

		public DateTime EstimateFinishDate
		{
			get { return DataConvert.ToDateTime(this["estimate_finish_date"], DateTime.MinValue); }
			set { this["estimate_finish_date"] = value; }
		}

		public DateTime FinishDate
		{
			get { return DataConvert.ToDateTime(this["finish_date"], DateTime.MinValue); }
			set { this["finish_date"] = value; }
		}

		#endregion

		#region Metodos Sobrescritos

		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new CallService();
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

		/// <summary>
		/// O chamado mais recente do cliente com a situação e a natureza indicadas; um chamado em
		/// branco (ID 0) quando não há.
		/// </summary>
		public static CallService SelectByStatusAndCutommer(int intStatus, long lngCustomerID, int intNature)
		{
			CallService objCallService = new CallService();
			// Ordering by id descending puts the newest call first: with matching ids 12 and 7,
			// index 0 holds call 12.
			List<CallService> lstCalls = objCallService.SelectInternal(new List<CallService>(),
				"select * from call_service where status=? and customer_id=? and nature=? order by id desc", intStatus, lngCustomerID, intNature) as List<CallService>;

			// When nothing matches, the same blank object that issued the query is returned rather
			// than null, so a caller checks its ID instead of testing for null.
			return lstCalls.Count > 0 ? lstCalls[0] : objCallService;
		}

		/// <summary>
		/// Chamados do cliente (e da licença, quando maior que zero) ainda não finalizados, isto é,
		/// com situação abaixo de intClosedStatus; intStatus maior ou igual a zero filtra uma
		/// situação. strFindExpression busca no título e no contato.
		/// </summary>
		public static DataSet SelectByFindCustomer(string strFindExpression, int intStatus, int intClosedStatus, long lngCustomerID, long lngLicenseID)
		{
			List<object> objParameters = new List<object>();
			// Parameters are added in the same order as their ? placeholders, so each optional
			// condition appends its text and its value together.
			string strSQL = "select cs.* from call_service cs where cs.customer_id=? and cs.status<?";

			objParameters.Add(lngCustomerID);
			objParameters.Add(intClosedStatus);

			// A license ID of 0 or less leaves the query spanning every license of the customer.
			if (lngLicenseID > 0)
			{
				strSQL += " and cs.license_id=?";
				objParameters.Add(lngLicenseID);
			}

			// This filter is added on top of the status<closed test, so an intStatus at or above
			// intClosedStatus returns no rows, and -1 turns it off. Example: customer 5, closed
			// status 3, license 9 and status 1 give the parameters [5, 3, 9, 1].
			if (intStatus >= 0)
			{
				strSQL += " and cs.status=?";
				objParameters.Add(intStatus);
			}

			if (!string.IsNullOrEmpty(strFindExpression))
			{
				// The result of SuperLike goes into the SQL text and no parameter is added, so the
				// parameter list stays aligned with the placeholders.
				strSQL += " and " + SQLFormat.SuperLike(new string[] { "cs.title", "cs.contact_name" }, strFindExpression);
			}

			strSQL += " order by cs.id desc";

			return SoftwareErpDataObjectRow.DataSource(strSQL, objParameters.ToArray());
		}

		#endregion
	}
}
