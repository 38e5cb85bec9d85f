/*
 * Holds the dates that govern when an inventory may be sent and when it was finalized, plus a
 * shared Empty instance. Empty is built once in the static constructor, and its dates stay at
 * default(DateTime) because both setters are private and never called here.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Inventory;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Models.Services.Inventory
{
    public class InventoryInfo : IInventoryInfo
    {
        private static readonly IInventoryInfo _empty;
        static InventoryInfo()
        {
            _empty = new InventoryInfo();
        }

        /// <summary>
        /// Every caller gets the same instance, so it must not be treated as per-call state.
        /// </summary>
        public static IInventoryInfo Empty { get { return _empty; } }

        public DateTime LastAllowedToSendDate { get; private set; }

        public DateTime FinalizationDate { get; private set; }
    }
}
