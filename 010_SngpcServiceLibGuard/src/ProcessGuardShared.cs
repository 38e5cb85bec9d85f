/*
 * Holds the shared system-wide mutex name used by the guard.
 */
namespace Sngpc.Service.Lib.Guard
{
    public class ProcessGuardShared
    {
        public const string MutexName = "_sngpcsvc_bb22d5da-f132-4c1f-8a42-7d284bc95ced";
    }
}
