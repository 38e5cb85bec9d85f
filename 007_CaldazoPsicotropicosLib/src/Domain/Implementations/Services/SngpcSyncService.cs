namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    using System;
    using System.Data;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Models.Services.SngpcSync;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory;
    using IoC.Attributes;

    /// <summary>
    /// The reporting dates kept in the database: the blocked date is the end of the last report
    /// pending, sent, imported or accepted, or the last confirmed inventory when later
    /// (TOP_MESSAGE, INVENTORY); the first valid date follows the last report sent with success.
    /// The members that talk to the agency's portal (status, synchronization, its inventory) have
    /// no job that calls them yet.
    /// </summary>
    [DependencyForSetup(typeof(ISngpcSyncService), "caldazo.sngpc.release")]
    public class SngpcSyncService : ISngpcSyncService
    {
        public ISyncInfo SyncInfo
        {
            get { throw new NotImplementedException(); }
        }

        public bool CanAbort
        {
            get { throw new NotImplementedException(); }
        }

        public DateTime GetFirstValidDate()
        {
            return TopMessage.GetFirstValidDate();
        }

        public DateTime GetBlockedDate(IDbTransaction transaction = null)
        {
            return TopMessage.SelectLastLockedEndDate(transaction);
        }

        public DateTime GetLastSendedDate(IDbTransaction transaction = null)
        {
            throw new NotImplementedException();
        }

        public DateTime? GetMovimentationBlockedDate(DateTime movimentationDate, IDbTransaction transaction = null)
        {
            var blockedDate = GetBlockedDate(transaction);

            return movimentationDate.Date <= blockedDate.Date ? blockedDate : (DateTime?)null;
        }

        public bool IsDateBlocked(DateTime date)
        {
            return GetMovimentationBlockedDate(date) != null;
        }

        public SngpcStatus GetStatus()
        {
            throw new NotImplementedException();
        }

        public void Synchronize()
        {
            throw new NotImplementedException();
        }

        public void SynchronizeStatus()
        {
            throw new NotImplementedException();
        }

        public InventoryPack GetInventory()
        {
            throw new NotImplementedException();
        }

        public InventoryPack GetInventory(DateTime inventoryDate)
        {
            throw new NotImplementedException();
        }

        public InventoryPack GetLastAcceptedInventory()
        {
            throw new NotImplementedException();
        }
    }
}
