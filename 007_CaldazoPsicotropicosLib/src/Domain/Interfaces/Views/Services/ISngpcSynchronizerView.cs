/*
 * Receives, for a message hash, whether that message was accepted.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services
{
	public interface ISngpcSynchronizerView
	{
		void MessageValidated(string hash, bool accepted);
	}
}
