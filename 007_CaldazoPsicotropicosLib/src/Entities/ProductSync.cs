namespace Caldazo.Psicotropicos.Lib.Entities
{
    /// <summary>
    /// A product to be synchronised with the maker's product service, queued by
    /// CallServiceSyncIdleProcess.SendProductSync. Nothing reads its members yet.
    /// </summary>
    public class ProductSync
    {
    }
}
