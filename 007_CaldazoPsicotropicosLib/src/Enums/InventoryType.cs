namespace Caldazo.Psicotropicos.Lib.Enums
{
    /// <summary>
    /// INVENTORY.INVENTORY_TYPE: the same value as Utils.Constants.InventoryTypes.Adjustment (a
    /// correction is 0).
    /// </summary>
    public enum InventoryType
    {
        Adjust = 0
    }
}
