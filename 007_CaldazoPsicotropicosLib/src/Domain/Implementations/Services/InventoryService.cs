/*
 * Exposes inventory dates through an adapter object that the service creates once and returns from
 * InventoryInfo. The adapter computes its values from the clock on each read and keeps no stored
 * state.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    using System;
    using System.Linq;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
    using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Inventory;
    using IoC.Attributes;
    using TalnoZa.Utils;

    using Bridevan.Biblioteca.DatabaseLib.DataObject;

    #region Service 

    /// <summary>
    /// Inventory service.
    /// </summary>
    [DependencyForSetup(typeof(IInventoryService), "caldazo.sngpc.release")]
    public class InventoryService : IInventoryService
    {
        /// <summary>
        /// The inventory information.
        /// </summary>
        private readonly IInventoryInfo _inventoryInfo;

        /// <summary>
        /// Initializes a new instance of the <see cref="InventoryService" /> class.
        /// </summary>
        public InventoryService()
        {
            // A single adapter is built per service and passed this service as its owner, so every
            // read of InventoryInfo returns the same instance.
            this._inventoryInfo = new InventoryInfoAdapter(this);
        }

        /// <summary>
        /// Gets the inventory information.
        /// </summary>
        /// <value>
        /// The inventory information.
        /// </value>
        public IInventoryInfo InventoryInfo
        {
            get
            {
                return this._inventoryInfo;
            }
        }

        #endregion

        #region Adapter classes

        /// <summary>
        /// Implements IInventoryInfo for the owning service; its members read no data from that
        /// owner.
        /// </summary>
        private class InventoryInfoAdapter : GenericAdapter<InventoryService>, IInventoryInfo
        {
            public InventoryInfoAdapter(InventoryService owner)
                : base(owner)
            {
            }

            public DateTime LastAllowedToSendDate
            {
                get
                {
                    // Max picks the latest of the three values, so the result is never earlier
                    // than today's date at midnight. Because FinalizationDate is MinValue, a read
                    // at 14:30 returns that same day at 00:00.
                    return new[] { this.FinalizationDate, DateTime.MinValue, DateTime.Now.Date }
                        .Max();
                }
            }

            public DateTime FinalizationDate
            {
                get
                {
                    // Always MinValue, so LastAllowedToSendDate depends only on the current date.
                    return DateTime.MinValue;
                }
            }
        }

        #endregion
    }
}
