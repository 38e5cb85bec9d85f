namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Models.Features.Support
{
    /// <summary>
    /// Answer of support to a database sent to be fixed.
    /// </summary>
    public class DatabaseFixResults
    {
    }
}
