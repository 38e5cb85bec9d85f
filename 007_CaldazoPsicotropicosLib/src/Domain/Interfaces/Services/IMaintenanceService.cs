/*
 * Maintenance contract with one call that clears movimentations.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
    public interface IMaintenanceService
    {
        void ClearMovimentations();
    }
}
