/*
 * Unit of quantity in an import line: code "0" maps to Boxes and "1" to Bottles.
 */
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines {
    public enum LineMeasureType {
        [ImportLineValue("0")]
        [ImportLineEnumDescription("Caixas")]
        Boxes,

        [ImportLineValue("1")]
        [ImportLineEnumDescription("Frascos")]
        Bottles
    }
}
