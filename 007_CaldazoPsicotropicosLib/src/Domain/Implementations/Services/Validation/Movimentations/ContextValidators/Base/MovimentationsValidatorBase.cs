using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations.ContextValidators.Base
{
    /// <summary>
    /// Base dos validadores de movimentações: erros do tipo MovimentationErrorTypes sobre um MovimentationsContext.
    /// </summary>
    public abstract class MovimentationsValidatorBase : ContextValidatorBase<MovimentationErrorTypes, MovimentationsContext>
    {
    }
}
