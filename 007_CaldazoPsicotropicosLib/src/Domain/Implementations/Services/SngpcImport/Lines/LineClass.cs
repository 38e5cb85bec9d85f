/*
 * Product class of an import line: code "0" is Controlled and "1" is Antibiotics, each with a
 * display description.
 */
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines {
    public enum LineClass {
        [ImportLineValue("0")]
        [ImportLineEnumDescription("Medicamentos Sujeitos a Controle Especial")]
        Controlled,

        [ImportLineValue("1")]
        [ImportLineEnumDescription("Antibióticos")]
        Antibiotics,
    }
}
