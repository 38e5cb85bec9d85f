/*
 * Business operation a log entry concerns, numbered explicitly from 0 to 6.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services {
    public enum EnumOperationLogType {
        Adjust = 0,
        Purchase = 1,
        Sell = 2,
        Transfer = 3,
        Lost = 4,
        Inventory = 5,
        Association = 6
    }
}
