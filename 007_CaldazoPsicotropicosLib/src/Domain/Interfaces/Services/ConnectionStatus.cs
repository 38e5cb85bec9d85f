/*
 * Connection states with implicit values from zero; None is 0 and the default.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services {
    public enum ConnectionStatus {
        None,
        Verifiyng,
        Ok,
        UserBlocked,
        AttackDetected,
        WrongLogin,
        CompanyNotFound,
        InvalidTechnicalManager,
    }
}
