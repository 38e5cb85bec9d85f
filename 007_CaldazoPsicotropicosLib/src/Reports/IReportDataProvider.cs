/*
 * Supplies report rows as a list of DataObjectRow, taking any number of string parameters.
 */
namespace Caldazo.Psicotropicos.Lib.Reports
{
	using System.Collections.Generic;
	using Bridevan.Biblioteca.DatabaseLib.DataObject;

	public interface IReportDataProvider
	{
		List<DataObjectRow> GetData(params string[] parameters);
	}
}
