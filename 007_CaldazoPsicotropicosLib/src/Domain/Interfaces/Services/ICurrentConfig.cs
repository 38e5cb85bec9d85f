/*
 * Read-only view of the Anvisa credentials, company identifiers, database path and license data;
 * having only getters, it lets no consumer change a value.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
    public interface ICurrentConfig
    {
        string AnvisaEmail { get; }
        string AnvisaPassword { get; }
        string Cnpj { get; }
        string Cpf { get; }
        bool AsUser { get; }
        string DatabasePath { get; }
        long CustomerId { get; }
        long LicenseId { get; }
        string EnterpriseName { get; }
    }
}
