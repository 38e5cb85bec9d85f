/*
 * Handle for a started external app; WaitResult returns that app's typed outcome.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.ExternalAppsService
{
	public interface IAppHandler<T>
	{
		T WaitResult();
	}
}
