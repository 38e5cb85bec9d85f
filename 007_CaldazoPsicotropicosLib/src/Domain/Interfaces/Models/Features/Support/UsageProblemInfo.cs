namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Models.Features.Support
{
    /// <summary>
    /// A usage problem reported by the user to support.
    /// </summary>
    public class UsageProblemInfo
    {
    }
}
