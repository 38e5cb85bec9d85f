/*
 * Single-method contract that sends an exception out for diagnostics.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
	using System;

	public interface IDiagnosticsService
	{
		void SendError(Exception exception);
	}
}
