/*
 * Supplies the data locker factory with lockers that hold DatabaseLock.SYNC_ROOT. Building one
 * enters the monitor and Dispose exits it, so each Build must be paired with one Dispose on the
 * same thread.
 */
using static TalnoZa.MeldelixText.Data.TextBox.DataLockerFactory;
using System.Threading;

namespace Caldazo.Psicotropicos.Lib.DataObjects
{
    public class SngpcDataLockerBuilder : IDataLockerBuilder
    {
        internal class SngpcDataLocker : IDataLocker
        {
            public SngpcDataLocker()
            {
                Monitor.Enter(DatabaseLock.SYNC_ROOT);
            }

            public void Dispose()
            {
                Monitor.Exit(DatabaseLock.SYNC_ROOT);
            }
        }

        public IDataLocker Build()
        {
            return new SngpcDataLocker();
        }
    }
}
