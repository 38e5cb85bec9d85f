/*
 * Contract to run the scheduler while blocking, to stop it, and to rebuild its schedule.
 */
namespace Sngpc.Service.Cl.Domain.Services.Interfaces
{
    interface IDaemonService
    {
        void Stop();
        void RunAndWait();
        void RefreshConfig();
    }
}
