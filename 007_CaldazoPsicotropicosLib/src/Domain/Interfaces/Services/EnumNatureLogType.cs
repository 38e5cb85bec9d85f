namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services {
    /// <summary>
    /// Explicit numbers; keep them stable if they are stored in logs.
    /// </summary>
    public enum EnumNatureLogType {
        Insert = 0,
        Update = 1,
        Delete = 2,
        Login = 3,
        Exists = 4,
        Other = 5,
        // The sale's names: a new sale, an edited one, a line removed from it.
        Success = Insert, Warning = Update, Cancel = Delete,
        // The inventory's names: a new one, an edited one, a product removed from it.
        AjusteInventory = Insert, AjusteInventoryModify = Update, AjusteInventoryDelete = Delete
    }
}
