/*
 * Input a validator receives: the period to check and a view that receives written output.
 */
using System;

using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation {
    public interface IContext {
        IWriteableView Writer { get; }
        DateTime StartDate { get; }
        DateTime EndDate { get; }
    }
}
