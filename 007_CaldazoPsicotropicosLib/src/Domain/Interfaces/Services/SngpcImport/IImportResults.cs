/*
 * Returns import results as movimentation groups for whatever ImportLine subtype the caller names
 * through the type argument.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport
{
	using System.Collections.Generic;
	using Implementations.Services.SngpcImport.Lines;
	using Movimentations;

	public interface IImportResults
	{
		IEnumerable<MovimentationGroup<TImportLine>> GetGroups<TImportLine>() where TImportLine : ImportLine;
	}
}
