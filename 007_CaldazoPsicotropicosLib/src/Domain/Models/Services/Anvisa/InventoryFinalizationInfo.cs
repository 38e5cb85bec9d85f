using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Inventory;

namespace Caldazo.Psicotropicos.Lib.Domain.Models.Services.Anvisa
{
    /// <summary>
    /// The data for finalizing an inventory at ANVISA (captcha, codes, options), completed by the
    /// user before it goes back to FinalizeInventory.
    /// </summary>
    public class InventoryFinalizationInfo : FinishInventoryInfo
    {
    }
}
