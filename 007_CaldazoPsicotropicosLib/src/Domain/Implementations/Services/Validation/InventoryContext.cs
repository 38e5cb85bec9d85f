using System;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Shared;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation
{
    /// <summary>
    /// An inventory is validated for the single day of its date.
    /// </summary>
    public class InventoryContext : ContextBase
    {
        public InventoryContext(DateTime inventoryDate, IWriteableView writeableView)
            : base(inventoryDate.Date, inventoryDate.Date, writeableView)
        {
        }
    }
}
