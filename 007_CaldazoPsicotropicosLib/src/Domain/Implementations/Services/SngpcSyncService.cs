namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    using System;
    using System.Data;
    using System.Linq;
    using Caldazo.Psicotropicos.Lib.DataObjects;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Events;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Models.Services.SngpcSync;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
    using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory;
    using IoC;
    using IoC.Attributes;

    /// <summary>
    /// The reporting dates kept in the database: the blocked date is the end of the last report
    /// pending, sent, imported or accepted, or the last confirmed inventory when later
    /// (TOP_MESSAGE, INVENTORY); the first valid date follows the last report sent with success.
    /// Synchronize asks the agency the state of the sent messages (ISngpcMonitorService); the
    /// agency's inventory is the stock at the blocked date, the last one it was told of. The status
    /// asks for an inventory until one is confirmed. The other members that talk to the agency's
    /// portal have no job that calls them yet.
    /// </summary>
    [DependencyForSetup(typeof(ISngpcSyncService), "caldazo.sngpc.release")]
    public class SngpcSyncService : ISngpcSyncService
    {
        [Inject]
        private ISngpcMonitorService _sngpcMonitorService;

        [Inject]
        private ISngpcSyncEvents _sngpcSyncEvents;

        public SngpcSyncService()
        {
            I.Solve(this);
        }

        /// <summary>
        /// The state at the moment it is read (GetStatus).
        /// </summary>
        public ISyncInfo SyncInfo
        {
            get { return new CurrentSyncInfo { Status = GetStatus() }; }
        }

        private class CurrentSyncInfo : ISyncInfo
        {
            public SngpcStatus Status { get; set; }
            public ISyncDates Dates { get; set; }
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

        /// <summary>
        /// Until an inventory (entered, imported or sent) is confirmed, the agency must be told of
        /// one first.
        /// </summary>
        public SngpcStatus GetStatus()
        {
            return Inventory.HasInventoryConsolidated(true) ? SngpcStatus.Normal : SngpcStatus.SendInventoryNeeded;
        }

        public void Synchronize()
        {
            _sngpcMonitorService.SyncHash();
            _sngpcSyncEvents.OnMessageSynced();
        }

        public void SynchronizeStatus()
        {
            Synchronize();
        }

        /// <summary>
        /// The active products' stock by batch at the blocked date, with their therapeutic use
        /// (medicines by register and batch, chemistries by DCB, batch and supplier).
        /// </summary>
        public InventoryPack GetInventory()
        {
            var rows = ManufactureGroup.GetAllManufactureGroupsStockByDate(GetBlockedDate(), true)
                                       .Where(x => x["PRODUCT_ACTIVE"].To<short>() == 1).ToList();

            var pack = new InventoryPack();
            pack.Body.Medicines.Items = rows.Where(x => x["PRODUCT_TYPE"].To<short>() == 0)
                .Select(x => new Sngpc2.Inventory.Medicine.InventoryMedicine
                {
                    Item =
                    {
                        Therapeutic = (Sngpc2.Common.TherapeuticUse)x["PRODUCT_CLASS"].To<short>(),
                        RegMs = x["REGISTER_MS"].To<string>().NumbersOnly(),
                        ManufactureGroupNumber = x["NUMBER"].To<string>().Trim(),
                        Count = x["TOTAL"].To<int>()
                    }
                }).ToArray();
            pack.Body.Chemistries.Items = rows.Where(x => x["PRODUCT_TYPE"].To<short>() == 1)
                .Select(x => new Sngpc2.Inventory.Chemistry.InventoryChemistry
                {
                    Item =
                    {
                        Therapeutic = (Sngpc2.Common.TherapeuticUse)x["PRODUCT_CLASS"].To<short>(),
                        Dcb = x["CODE_DCB"].To<string>().NumbersOnly(),
                        ManGroupNumber = x["NUMBER"].To<string>(),
                        SupplierCnpj = x["SUPPLIER_CNPJ"].To<string>().NumbersOnly(),
                        Count = x["TOTAL"].To<decimal>()
                    }
                }).ToArray();
            return pack;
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
