/*
 * Operation type of an import line: codes "0" to "3" map to Purchase, Sell, Transfer and Lost.
 * Their implicit integer values follow the same order, 0 to 3.
 */
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines {
    public enum LineOperation {
        [ImportLineValue("0")]
        [ImportLineEnumDescription("Operação de Compra")]
        Purchase,

        [ImportLineValue("1")]
        [ImportLineEnumDescription("Operação de Venda")]
        Sell,

        [ImportLineValue("2")]
        [ImportLineEnumDescription("Operação de Trasnferência")]
        Transfer,

        [ImportLineValue("3")]
        [ImportLineEnumDescription("Operação de Perda")]
        Lost
    }
}
