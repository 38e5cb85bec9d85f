/*
 * Holds the outcome of importing an inventory: the resulting inventory, any exception, and a
 * success flag that only this assembly can set.
 */
using System;
using Caldazo.Psicotropicos.Lib.DataObjects;

namespace Caldazo.Psicotropicos.Lib.Domain.Models.Features.Inventory
{
    public class ImportInventoryResultsModel
    {
        public Exception Exception { get; set; }
        public Caldazo.Psicotropicos.Lib.DataObjects.Inventory Inventory { get; set; }
        public bool Success { get; internal set; }
    }
}
