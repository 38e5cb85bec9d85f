/*
 * Contract for running one backup pass on demand.
 */
namespace Sngpc.Service.Cl.Domain.Services.Interfaces
{
    interface IBackupService
    {
        void ExecBackup();
    }
}
