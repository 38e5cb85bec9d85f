/*
 * Contract for starting and ending control of a given progress source.
 */
using Caldazo.Sngpc.App.Progress;

namespace Caldazo.Sngpc.App.Progress
{
	public interface IProgressController
	{
		void InitiateControl(IProgressControl progressControl);

		void TerminateControl(IProgressControl progressControl);
	}
}
