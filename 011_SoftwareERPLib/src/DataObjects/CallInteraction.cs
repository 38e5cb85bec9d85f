/*
 * Maps one row of call_interaction to typed properties, each reading and writing a column through
 * the base indexer with DataConvert given 0, an empty string or DateTime.MinValue as the default;
 * it has no loader or query of its own, so its rows come from queries issued elsewhere.
 */
using System;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.Util;

namespace SoftwareERP.Lib.DataObjects
{
	/// <summary>
	/// Interação (mensagem) de um chamado (tabela call_interaction). Direction segue
	/// Constants.CALLSERVICE_DIRECTION.
	/// </summary>
	[DataObject]
	public class CallInteraction : SoftwareErpDataObject
	{
		/// <summary>
		/// Passes the upper-case table name and a null second argument to the base.
		/// </summary>
		public CallInteraction() : base("CALL_INTERACTION", null) {}

		public long ID
		{
			get { return DataConvert.ToInt64(this["ID"], 0L); }
			set { this["ID"] = value; }
		}

		public long CallServiceId
		{
			get { return DataConvert.ToInt64(this["call_service_id"], 0L); }
			set { this["call_service_id"] = value; }
		}

		public string Author
		{
			get { return DataConvert.ToString(this["author"], ""); }
			set { this["author"] = value; }
		}

		public string Content
		{
			get { return DataConvert.ToString(this["content"], ""); }
			set { this["content"] = value; }
		}

		public DateTime Date
		{
			// The column is interaction_date, not date.
			get { return DataConvert.ToDateTime(this["interaction_date"], DateTime.MinValue); }
			set { this["interaction_date"] = value; }
		}

		public int Direction
		{
			get { return DataConvert.ToInt32(this["direction"], 0); }
			set { this["direction"] = value; }
		}

		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new CallInteraction();
		}

		/// <summary>
		/// ID is listed both as read-only and as the sole primary key field.
		/// </summary>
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
