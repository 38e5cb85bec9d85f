namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine
{
    /// <summary>
    /// INVENTORY.INVENTORY_SUB_TYPE of the inventories the system writes (Inventory.InventorySubTypes).
    /// </summary>
    public enum InventoryTypes
    {
        Correction = 0
    }
}
