/*
 * Tracks SNGPC synchronization: sync info, an abort flag, first valid, blocked and last sent
 * dates, the overall SngpcStatus, status and data synchronization, and inventory packs with or
 * without a date plus the last accepted one.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services
{
    using System;
    using System.Data;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Models.Services.SngpcSync;
    using Sngpc2.Inventory;

    public interface ISngpcSyncService
    {
        ISyncInfo SyncInfo { get; }
        bool CanAbort { get; }

        #region Dates

        DateTime GetFirstValidDate();
        /// <summary>
        /// The transaction defaults to null, letting callers pass an open database transaction for
        /// the read or leave it out.
        /// </summary>
        DateTime GetBlockedDate(IDbTransaction transaction = null);
        DateTime GetLastSendedDate(IDbTransaction transaction = null);

        /// <summary>
        /// Nullable return: a movimentation date may yield no blocked date.
        /// </summary>
        DateTime? GetMovimentationBlockedDate(DateTime movimentationDate, IDbTransaction transaction = null);
        bool IsDateBlocked(DateTime date);

        #endregion

        SngpcStatus GetStatus();
        void Synchronize();
        void SynchronizeStatus();
        InventoryPack GetInventory();
        InventoryPack GetInventory(DateTime inventoryDate);
        InventoryPack GetLastAcceptedInventory();
    }

    /// <summary>
    /// Values are numbered implicitly from 0, so default(SngpcStatus) is Normal, and inserting a
    /// member shifts every later value.
    /// </summary>
    public enum SngpcStatus
    {
        Normal,
        Validating,
        Error,
        FinalizeInventoryNeeded,
        SendInventoryNeeded,
        SendMessageNeeded,
        AssociationNeeded,
        ManagerPasswordDataRequest,
        AuthorizationNeeded,
        ModuleEnabled,
        DataLockedDueLossOfRegularity
    }
}
