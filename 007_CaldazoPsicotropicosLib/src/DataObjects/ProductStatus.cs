/*
 * Product state with explicit values 0 to 2; Description holds the display text.
 */
using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.DataObjects {
    public enum ProductStatus {
        [Description("Inativo")]
        Inactive = 0,

        [Description("Ativo")]
        Active = 1,

        [Description("Inconsistência")]
        Inconsistence = 2
    }
}
