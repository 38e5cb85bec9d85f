/*
 * Exposes a current progress value and its maximum, both read-only.
 */
namespace Caldazo.Sngpc.App.Progress
{
	public interface IProgressControl
	{
		int Progress { get; }

		int MaxProgress { get; }
	}
}
