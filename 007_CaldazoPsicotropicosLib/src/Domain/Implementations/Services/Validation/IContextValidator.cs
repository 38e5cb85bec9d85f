/*
 * Validator contract: Validate takes a context, and Errors exposes typed errors. Because TContext
 * is marked in, a validator of a base context can stand in for one of a derived context.
 */
using System.Collections.Generic;

using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation {
    public interface IContextValidator<TEnum, in TContext>
        where TEnum : struct
        where TContext : IContext {
        IEnumerable<ValidationError<TEnum>> Errors { get; }

        void Validate(TContext context);

        void Reset();
    }
}
