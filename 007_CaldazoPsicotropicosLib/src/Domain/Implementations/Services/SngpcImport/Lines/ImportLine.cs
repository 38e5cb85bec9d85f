/*
 * Defines the ten fields that every import line shares. LineField binds them to positions 0
 * through 9, and the Field validation attributes check them, with messages naming the failing
 * field.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.SngpcImport.Lines
{
    public class ImportLine
    {
        /// <summary>
        /// Positions of the common fields in a line; the first three must match FilteredLine, which
        /// reads positions 0 to 2 to pick the concrete class.
        /// </summary>
        protected const int FIELD_TYPE = 0;
        protected const int FIELD_CLASS = 1;
        protected const int FIELD_OPERATION = 2;
        protected const int FIELD_DATE = 3;
        protected const int FIELD_REG_MS = 4;
        protected const int FIELD_PRODUCT_NAME = 5;
        protected const int FIELD_MANUFACTURER_NAME = 6;
        protected const int FIELD_MEASURE_TYPE = 7;
        protected const int FIELD_COUNT = 8;
        protected const int FIELD_MAN_GROUP = 9;
        /// <summary>
        /// Equals the number of common fields (positions 0 to 9), so a field added after them would
        /// take position 10.
        /// </summary>
        protected const int COMMON_FIELD_LEN = 10;

        /// <summary>
        /// The four [LineGroup] properties, Type, Class, Operation and Date, make up the key that
        /// ImportResults.GetGroups uses, so lines differing only in RegMs, ProductName, Count,
        /// ManGroup or other ungrouped fields fall into the same group.
        /// </summary>
        [LineGroup]
        [LineField(FIELD_TYPE, "Marcador (Este campo deve ser sempre 0)")]
        [FieldRequired(ErrorMessage = "O campo 0 (Tipo) não pode ser vazio.")]
        [FieldNeedsToBeNumbers(ErrorMessage = "O campo 0 (Tipo) deve conter apenas números.")]
        public LineProductType Type { get; set; }

        [LineGroup]
        [LineField(FIELD_CLASS, "Classe do Produto")]
        [FieldRequired(ErrorMessage = "O campo 1 (Classe) não pode ser vazio.")]
        [FieldNeedsToBeNumbers(ErrorMessage = "O campo 1 (Classe) deve conter apenas números.")]
        public LineClass Class { get; set; }

        [LineGroup]
        [LineField(FIELD_OPERATION, "Tipo da Movimentação")]
        [FieldRequired(ErrorMessage = "O campo 2 (Operação) não pode ser vazio.")]
        [FieldNeedsToBeNumbers(ErrorMessage = "O campo 2 (Operação) deve conter apenas números.")]
        public LineOperation Operation { get; set; }

        /// <summary>
        /// Date also orders the lines inside each group; the key uses its full value, so lines with
        /// different times on the same day land in separate groups.
        /// </summary>
        [LineGroup]
        [LineField(FIELD_DATE, "Data de Movimentação")]
        [FieldRequired(ErrorMessage = "O campo 3 (Data) não pode ser vazio.")]
        [FieldNeedsToBeDate(ErrorMessage = "O campo 3 (Data) não está no formato de data.")]
        public DateTime Date { get; set; }

        /// <summary>
        /// Must be present, digits only, and in the 13-character format checked by RegMsFormat.
        /// </summary>
        [LineField(FIELD_REG_MS, "Registro MS")]
        [FieldRequired(ErrorMessage = "O campo 4 (Registro MS) não pode ser vazio.")]
        [RegMsFormat(ErrorMessage = "O campo 4 (Registro MS) possui formato inválido, este campo deve constar 13 caracteres numéricos.")]
        [FieldNeedsToBeNumbers(ErrorMessage = "O campo 4 (Registro MS) deve conter apenas números.")]
        [ExpectedValue("Registro MS (Ex. 1832601400032).")]
        public string RegMs { get; set; }

        [LineField(FIELD_PRODUCT_NAME, "Nome do Medicamento")]
        [FieldRequired(ErrorMessage = "O campo 5 (Nome do Medicamento) não pode ser vazio.")]
        public string ProductName { get; set; }

        [LineField(FIELD_MANUFACTURER_NAME, "Nome do Fabricante")]
        [FieldRequired(ErrorMessage = "O campo 6 (Nome do Fabricante) não pode ser vazio.")]
        public string ManufacturerName { get; set; }

        [LineField(FIELD_MEASURE_TYPE, "Unidade de Medida")]
        [FieldRequired(ErrorMessage = "O campo 7 (Un. de Medida) não pode ser vazio.")]
        [FieldNeedsToBeNumbers(ErrorMessage = "O campo 7 (Un. de Medida) deve conter apenas números.")]
        public LineMeasureType MeasureType { get; set; }

        [LineField(FIELD_COUNT, "Quantidade")]
        [FieldRequired(ErrorMessage = "O campo 8 (Quantidade) não pode ser vazio.")]
        [FieldNeedsToBeNumbers(ErrorMessage = "O campo 8 (Quantidade) deve conter apenas números.")]
        public decimal Count { get; set; }

        [LineField(FIELD_MAN_GROUP, "Lote")]
        [FieldRequired(ErrorMessage = "O campo 9 (Lote) não pode ser vazio.")]
        public string ManGroup { get; set; }
    }
}
