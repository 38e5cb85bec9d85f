namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Models.Features.Support
{
    /// <summary>
    /// A database sent to support to be fixed.
    /// </summary>
    public class DatabaseFixInfo
    {
    }
}
