/*
 * Drives imports: collecting, processing pending work, and importing given streams directly into
 * IImportResults.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport
{
	using System.Collections.Generic;
	using System.IO;

	public interface IImportService
	{
		void Collect();
		void ProcessPending();
		IImportResults ImportStream(IEnumerable<Stream> stream);
	}
}
