/*
 * Pairs the current SNGPC status with its set of sync dates.
 */
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Models.Services.SngpcSync {
    public interface ISyncInfo {
        SngpcStatus Status { get; }
        ISyncDates Dates { get; }   
    }
}
