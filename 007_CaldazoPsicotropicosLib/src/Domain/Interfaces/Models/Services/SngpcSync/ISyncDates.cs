/*
 * Date limits for sending inventory and movements, plus finalization and block dates and a
 * Synchronize call. InventoryDate alone is nullable.
 */
using System;

namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Models.Services.SngpcSync {
    public interface ISyncDates {
        DateTime MinDateToSendInventory { get; }
        DateTime MaxDateToSendInventory { get; }
        DateTime MinDateToSendMovimentation { get; }
        DateTime MaxDateToSendMovimentation { get; }
        DateTime InventoryFinalizationDate { get; }

        /// <summary>
        /// When not nulls this indexes a inventory
        /// </summary>
        DateTime? InventoryDate { get; }
        DateTime BlockDate { get; }

        void Synchronize();
    }
}
