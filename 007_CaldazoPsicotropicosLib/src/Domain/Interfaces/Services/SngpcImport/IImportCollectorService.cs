/*
 * Reads import lines from a set of streams, either into the buffer or back to the caller as
 * ImportLine objects.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport
{
	using System.Collections.Generic;
	using System.IO;
	using Implementations.Services.SngpcImport.Lines;

	public interface IImportCollectorService
	{
		void CollectToBuffer(IEnumerable<Stream> streams);
		IEnumerable<ImportLine> Collect(IEnumerable<Stream> streams);
	}
}
