/*
 * Writes pending import lines as text, then commits or rolls back; being IDisposable, it fits a
 * using block.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport
{
	using System;

	public interface IImportBufferWriter : IDisposable
	{
		void WritePendingLine(string importLine);
		void Commit();
		void Rollback();
	}
}
