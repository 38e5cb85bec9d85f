/*
 * Buffers import lines: creates writers for new lines, says whether any are pending, lists them
 * and checks whether a line is already present.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport
{
	using System.Collections.Generic;
	using Implementations.Services.SngpcImport.Lines;

	public interface IImportBufferService
	{
		IImportBufferWriter CreateWriter();
		bool HavePending();
		IEnumerable<ImportLine> GetPendingLines();
		bool Contains(ImportLine importLine);
	}
}
