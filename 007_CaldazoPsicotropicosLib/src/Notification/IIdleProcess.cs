/*
 * Work run during idle time, with a flag saying whether it may be aborted.
 */
namespace Caldazo.Psicotropicos.Lib.Notification
{
	public interface IIdleProcess
	{
		void DoProcess();
		bool CanAbort { get; }
	}
}
