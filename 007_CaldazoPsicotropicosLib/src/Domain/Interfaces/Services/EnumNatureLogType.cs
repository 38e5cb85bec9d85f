/*
 * Kind of logged action, with explicit values 0 to 5.
 */
namespace Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services {
    public enum EnumNatureLogType {
        Insert = 0,
        Update = 1,
        Delete = 2,
        Login = 3,
        Exists = 4,
        Other = 5
    }
}
