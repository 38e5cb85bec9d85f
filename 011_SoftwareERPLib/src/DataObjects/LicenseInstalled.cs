/*
 * Maps license_installed rows to ID and SecurityKey; its one query lists every installation of a
 * single license.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Bridevan.Biblioteca.DatabaseLib.Util;

namespace SoftwareERP.Lib.DataObjects
{
	/// <summary>
	/// Instalação de uma licença numa máquina (tabela license_installed), com a chave de
	/// segurança da instalação.
	/// </summary>
	[DataObject]
	public class LicenseInstalled : SoftwareErpDataObject
	{
		public LicenseInstalled() : base("LICENSE_INSTALLED", null) {}

		public long ID
		{
			// ID reads through System.Convert, so a null column gives 0, while SecurityKey passes
			// an empty string to DataConvert as its default.
			get { return Convert.ToInt64(this["ID"]); }
			set { this["ID"] = value; }
		}

		public string SecurityKey
		{
			get { return DataConvert.ToString(this["security_key"], ""); }
			set { this["security_key"] = value; }
		}

		public override Bridevan.Biblioteca.DatabaseLib.DataObject.DataObject CreateNew()
		{
			return new LicenseInstalled();
		}

		protected override string[] ReadOnlyFields
		{
			get { return new string[] { "ID" }; }
		}

		protected override string[] PrimaryKeyFields
		{
			get { return new string[] { "ID" }; }
		}

		public static List<LicenseInstalled> SelectByLicense(long lngLicenseID)
		{
			// Ordered by id ascending, so the oldest installation row comes first.
			return new LicenseInstalled().SelectInternal(new List<LicenseInstalled>(), "select * from license_installed where license_id=? order by id", lngLicenseID) as List<LicenseInstalled>;
		}
	}
}
