/*
 * Says whether pending import streams exist, returns them and offers a Cleanup call.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport
{
	using System.Collections.Generic;
	using System.IO;

	public interface IImportStreamsService
	{
		bool HavePendingStreams();
		IEnumerable<Stream> GetPendingStreams();
		void Cleanup();
	}
}
