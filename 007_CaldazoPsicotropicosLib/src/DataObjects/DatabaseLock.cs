/*
 * Holds one static lock object that the data classes here lock on, so their database calls do not
 * overlap.
 */
namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    public class DatabaseLock
    {
        public static readonly object SYNC_ROOT = new object();
    }
}
