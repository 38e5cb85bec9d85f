namespace Caldazo.Psicotropicos.Lib.Enums
{
    /// <summary>
    /// INVENTORY.INVENTORY_TYPE: the same values as Utils.Constants.InventoryTypes (a correction is
    /// 0, the inventories start at 10).
    /// </summary>
    public enum InventoryType
    {
        Adjust = 0,
        Common = 10,
        Imported = 11,
        Exported = 12
    }
}
