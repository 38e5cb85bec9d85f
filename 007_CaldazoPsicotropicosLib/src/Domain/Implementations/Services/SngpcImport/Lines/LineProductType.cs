/*
 * Product kind of an import line: code "0" is Medicine and "1" is Chemistry, each with a display
 * description.
 */
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines {
    public enum LineProductType {
        [ImportLineValue("0")]
        [ImportLineEnumDescription("Medicamentos")]
        Medicine,

        [ImportLineValue("1")]
        [ImportLineEnumDescription("Insumos")]
        Chemistry
    }
}
