using System.Data;
using Bridevan.Biblioteca.DatabaseLib.DataObject;

namespace SoftwareERP.Lib.DataObjects
{
	/// <summary>
	/// Base das tabelas do ERP. ProfileID, quando maior que zero, restringe as consultas às
	/// empresas ligadas ao perfil (rel_profile_company).
	/// </summary>
	public abstract class SoftwareErpDataObject : DataObject
	{
		public static long ProfileID { get; set; }

		protected SoftwareErpDataObject(string strTableName, IDbTransaction transaction = null)
			: base(strTableName, transaction)
		{
		}
	}

	/// <summary>
	/// Registro genérico do ERP: as consultas estáticas (DataSource, Select ...) de DataObjectRow.
	/// </summary>
	public class SoftwareErpDataObjectRow : DataObjectRow
	{
	}
}
