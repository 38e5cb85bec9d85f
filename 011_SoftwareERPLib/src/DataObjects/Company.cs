/*
 * Maps a company row (ID, name and e-mail) to properties and can load one row by id.
 */
using System;
using System.ComponentModel;

namespace SoftwareERP.Lib.DataObjects
{
	[DataObject]
	public class Company : SoftwareErpDataObject
	{
		public Company() : base("COMPANY", null) {}

		public Company(long lngCompanyID) : this()
		{
			SelectInternal("SELECT * FROM company WHERE id=?", lngCompanyID);
		}

		public long ID
		{
			// System.Convert is used here rather than DataConvert, so a null value reads as 0 in
			// ID and as an empty string in the string properties.
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

		public string Name
		{
			get { return Convert.ToString(this["name"]); }
			set { this["name"] = value; }
		}

		public string Email
		{
			get { return Convert.ToString(this["email"]); }
			set { this["email"] = value; }
		}

		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new Company();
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
