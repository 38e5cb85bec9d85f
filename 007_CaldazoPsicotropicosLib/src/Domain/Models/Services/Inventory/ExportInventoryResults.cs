/*
 * Holds the outcome of exporting an inventory: a top message, the inventory, a success flag, and
 * any exception that was caught.
 */
using System;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.Domain.Models.Services.Inventory
{
    public class ExportInventoryResults
    {
        public TopMessage TopMessage { get; set; }
        public global::Caldazo.Psicotropicos.Lib.DataObjects.Inventory Inventory { get; set; }
        public bool Success { get; set; }
        public Exception Exception { get; set; }
    }
}
