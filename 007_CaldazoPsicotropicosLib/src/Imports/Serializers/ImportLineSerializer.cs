/*
 * Turns a bracket line into an object of a given type, using attributes on its public properties.
 * LineFieldAttribute picks the field position, validator attributes check the raw text, and enum
 * attributes map import text to members. Every field is tried even after a failure. Each failure
 * adds a text block to a report showing the line, a caret marker under the bad field, the expected
 * value and all expected fields. If the report is non-empty, one SerializationException holding it
 * is thrown; otherwise the filled object is returned.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.Extensions;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Attributes;
using Caldazo.Psicotropicos.Lib.Imports.Serializers.Brackets;
using Caldazo.Psicotropicos.Lib.Patterns.Singleton;

namespace Caldazo.Psicotropicos.Lib.Imports.Serializers
{
    public class ImportLineSerializer
    {
        /// <summary>
        /// Maps property types to allowed-value text for error reports. Keys are exact types, so of
        /// the nullable types only DateTime? has an entry.
        /// </summary>
        private readonly Dictionary<Type, string> _descriptionTypeMap = new Dictionary<Type, string>();

        public ImportLineSerializer()
        {
            InitializeTypeMap();
        }

        private void InitializeTypeMap()
        {
            _descriptionTypeMap[typeof(DateTime)] = "Campo de Data (Ex. 01/10/2015).";
            _descriptionTypeMap[typeof(DateTime?)] = "Campo de Data (Ex. 01/10/2015).";
            _descriptionTypeMap[typeof(string)] = "Campo de texto (Ex. Fulano de Tal).";
            _descriptionTypeMap[typeof(bool)] = "0 - Verdadeiro, 1 - Falso.";
            _descriptionTypeMap[typeof(int)] = "Campo numérico (Ex. 200266).";
            _descriptionTypeMap[typeof(long)] = "Campo numérico (Ex. 200266).";
            _descriptionTypeMap[typeof(decimal)] = "Campo numérico com casas depois da virgula (Ex. 12,2000).";
            _descriptionTypeMap[typeof(double)] = "Campo numérico com casas depois da virgula (Ex. 12,2000).";
            _descriptionTypeMap[typeof(float)] = "Campo numérico com casas depois da virgula (Ex. 12,2000).";
        }

        /// <summary>
        /// The type needs a public parameterless constructor, as Activator.CreateInstance requires.
        /// Properties whose fields are skipped keep their default values.
        /// </summary>
        public object Deserialize(Type type, BracketLine bracketLine)
        {
            var exceptionStringBuilder = new StringBuilder();
            var exceptionStringWriter = new StringWriter(exceptionStringBuilder);

            var obj = Activator.CreateInstance(type);

            var properties = type.GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(x => x.GetCustomAttribute<LineFieldAttribute>() != null).ToArray();
            // Counts only fields that are not truly optional. The count is used only in the
            // message about missing fields.
            var expectedFieldCount = properties.Count(info => !info.GetCustomAttribute<LineFieldAttribute>().IsRealyOptional());

            foreach (var propertyInfo in properties)
            {
                var attribute = propertyInfo.GetCustomAttributes(typeof(LineFieldAttribute), true).Cast<LineFieldAttribute>().Single();
                var validationAttributes = propertyInfo.GetCustomAttributes(typeof(ImportLineFieldValidatorAttribute), true).Cast<ImportLineFieldValidatorAttribute>().ToArray();
                var fieldValue = string.Empty;

                try
                {
                    // A truly optional field past the end of the line is skipped. For example,
                    // with 3 fields, an optional property at Index 3 stays at its default.
                    if (attribute.IsRealyOptional() && attribute.Index >= bracketLine.Count)
                        continue;

                    if (attribute.Index >= bracketLine.Count)
                    {
                        // False means there is no single field to point at, so the report leaves
                        // out the per-field detail block.
                        throw new LineIsNotValidException(
                            string.Format(
                                "A quantidade esperada é de {0} campo(s), porém a quantidade existente nesta linha é de {1} campo(s).",
                                expectedFieldCount,
                                bracketLine.Count),
                            false);
                    }

                    fieldValue = bracketLine[attribute.Index];

                    object propertyValue = null;

                    // Validators run in the order reflection returns them, and only the first one
                    // that fails is reported.
                    var firstValidationAttribute = validationAttributes.FirstOrDefault(validatorAttribute => validatorAttribute.IsValid(fieldValue) == false);

                    if (firstValidationAttribute != null)
                    {
                        throw new LineIsNotValidException(
                            "Erro de validação do campo '" + attribute.Description + "': '" + firstValidationAttribute.ErrorMessage + "'");
                    }

                    var underlyingType = Nullable.GetUnderlyingType(propertyInfo.PropertyType) ?? propertyInfo.PropertyType;

                    // An empty value for a Nullable<T> property becomes null before any conversion
                    // is attempted.
                    if (propertyInfo.PropertyType.IsNullable() && String.IsNullOrEmpty(fieldValue))
                    {
                        propertyValue = null;
                    }
                    else if (underlyingType.IsEnum)
                    {
                        // Finds the enum member whose ImportLineValue name equals the input,
                        // ignoring case. For example, a member Ativo marked "A" matches input "a".
                        var enumFields = underlyingType
                            .GetFields()
                            .Where(x => x.GetCustomAttributes(typeof(ImportLineValueAttribute), false).Any())
                            .FirstOrDefault((x => x.GetCustomAttributes(typeof(ImportLineValueAttribute), false).Cast<ImportLineValueAttribute>().First().Name.ToLower() == fieldValue.ToLower()));

                        if (enumFields != null)
                        {
                            // Swaps the import text for the member name, so the check below can
                            // find it.
                            fieldValue = enumFields.Name;
                        }

                        // This check is case-sensitive. Input that already matches a member name
                        // must match its case, unless it was mapped above.
                        if (Enum.GetNames(underlyingType).All(name => name != fieldValue))
                        {
                            throw new LineIsNotValidException(String.Format("Valor '{1}' é inválido para o campo '{0}'", attribute.Description, fieldValue));
                        }

                        propertyValue = Enum.Parse(underlyingType, fieldValue, true);
                    }
                    else
                    {
                        try
                        {
                            // Booleans come from integers: "0" gives false and any other integer
                            // gives true. Non-integer text throws FormatException, which is
                            // handled below.
                            if (underlyingType == typeof(bool))
                            {
                                propertyValue = Convert.ToBoolean(Convert.ToInt32(fieldValue));
                            }
                            else
                            {
                                // Conversion follows the current culture. An empty value for a
                                // non-nullable number throws FormatException. OverflowException
                                // and other errors are not handled here and reach the outer catch
                                // with their own message.
                                propertyValue = Convert.ChangeType(fieldValue, underlyingType);
                            }
                        }
                        catch (FormatException)
                        {
                            throw new LineIsNotValidException(String.Format("Valor '{1}' é inválido para o campo '{0}'", attribute.Description, fieldValue));
                        }
                    }

                    propertyInfo.SetValue(obj, propertyValue, null);
                }
                catch (Exception exception)
                {
                    var hasFieldIndex = true;
                    var lineIsNotValidException = exception as LineIsNotValidException;
                    if (lineIsNotValidException != null)
                    {
                        hasFieldIndex = lineIsNotValidException.HasFieldIndex;
                    }

                    // Built before the index check, so for a missing field beyond the line the
                    // marker is all spaces.
                    var debugMarker = CreateDebugMarkers(bracketLine, attribute.Index);

                    exceptionStringWriter.WriteLine("Linha Inválida");
                    exceptionStringWriter.WriteLine("==============");
                    exceptionStringWriter.WriteLine();
                    exceptionStringWriter.WriteLine("{0}", exception.Message);
                    exceptionStringWriter.WriteLine();

                    exceptionStringWriter.WriteLine("Linha:");
                    exceptionStringWriter.WriteLine(bracketLine);
                    exceptionStringWriter.WriteLine(debugMarker);

                    if (hasFieldIndex)
                    {
                        // Aligns the detail lines under the start of the bad field, using the same
                        // width rule as the marker.
                        var propertyDebugMarkerPosition = GetFieldPosition(bracketLine, attribute.Index);
                        var indentFiller = new String(' ', propertyDebugMarkerPosition);
                        var expectedValues = GetExpectedValues(propertyInfo, indentFiller);

                        exceptionStringWriter.WriteLine("{0}Valor Inválido: {1}", indentFiller, fieldValue);
                        exceptionStringWriter.WriteLine();
                        exceptionStringWriter.WriteLine("{0}Campo Esperado: {1}", indentFiller, attribute.Description);
                        exceptionStringWriter.WriteLine("{0}Posição: {1}", indentFiller, attribute.Index);
                        exceptionStringWriter.WriteLine("{0}Valores Permitidos:{1}", indentFiller, expectedValues);
                    }

                    exceptionStringWriter.WriteLine();

                    // Lists every mapped field's description in index order, such as
                    // "[Código][Nome]", as a template of the expected line.
                    var fieldValues = properties
                        .Select(info => info.GetCustomAttributes(typeof(LineFieldAttribute), true).Cast<LineFieldAttribute>().FirstOrDefault())
                        .Where(fieldAttribute => fieldAttribute != null)
                        .OrderBy(fieldAttribute => fieldAttribute.Index)
                        .Select(fieldAttribute => string.Format("[{0}]", fieldAttribute.Description)).ToArray();

                    var values = string.Join(String.Empty, fieldValues);

                    exceptionStringWriter.WriteLine("Campos Esperados:", values);
                    exceptionStringWriter.WriteLine(values);

                    exceptionStringWriter.WriteLine();
                    exceptionStringWriter.WriteLine();
                    exceptionStringWriter.WriteLine();
                }
            }

            if (exceptionStringBuilder.Length > 0)
                throw new SerializationException(exceptionStringBuilder.ToString());

            return obj;
        }

        /// <summary>
        /// Builds the "allowed values" text, with each entry on a new line indented four more
        /// spaces than the detail lines.
        /// </summary>
        private string GetExpectedValues(PropertyInfo propertyInfo, String indentFiller)
        {
            indentFiller += "    ";
            string expectedValue;
            // This tests the declared type, so a Nullable enum property falls to the else branch
            // and uses the type map or ExpectedValue.
            if (propertyInfo.PropertyType.IsEnum)
            {
                var values = propertyInfo.PropertyType
                    .GetFields()
                    .Where((info => info.IsSpecialName == false))
                    .Select((x =>
                    {
                        var name = x.Name;

                        var enumFieldImportAttribute = x.GetCustomAttributes(typeof(ImportLineValueAttribute), false).Cast<ImportLineValueAttribute>().FirstOrDefault();
                        var enumDescriptionAttribute = x.GetCustomAttributes(typeof(ImportLineEnumDescriptionAttribute), false).Cast<ImportLineEnumDescriptionAttribute>().FirstOrDefault();
                        var dotNetDescriptionAttribute = x.GetCustomAttributes(typeof(DescriptionAttribute), false).Cast<DescriptionAttribute>().FirstOrDefault();

                        string description = null;

                        if (enumFieldImportAttribute != null)
                        {
                            name = enumFieldImportAttribute.Name;
                        }

                        if (enumDescriptionAttribute != null)
                        {
                            description = enumDescriptionAttribute.Description;
                        }

                        // Checked after ImportLineEnumDescription, so a DescriptionAttribute on
                        // the same member wins. The result reads "A - text", using the import name
                        // if one is set.
                        if (dotNetDescriptionAttribute != null)
                        {
                            description = dotNetDescriptionAttribute.Description;
                        }

                        if (description != null)
                        {
                            name += " - " + description;
                        }

                        return name;
                    }));

                var indent = "\r\n" + indentFiller;
                expectedValue = indent + String.Join(indent, values);
            }
            else
            {
                // An ExpectedValueAttribute takes precedence. After that comes the type map, and
                // types missing from the map show the unknown-type text.
                var expectedValueAttribute = propertyInfo.GetCustomAttribute<ExpectedValueAttribute>();
                if (expectedValueAttribute != null)
                {
                    expectedValue = expectedValueAttribute.ExpectedValueDescription;
                }
                else if (!_descriptionTypeMap.ContainsKey(propertyInfo.PropertyType))
                {
                    expectedValue = "Erro - (Tipo de campo desconhecido)";
                }
                else
                {
                    expectedValue = _descriptionTypeMap[propertyInfo.PropertyType];
                }
                expectedValue = "\r\n" + indentFiller + expectedValue;
            }

            return expectedValue;
        }

        /// <summary>
        /// Each earlier field takes its length plus 2 for the brackets. In "[ab][c]", field 1
        /// starts at position 4.
        /// </summary>
        private int GetFieldPosition(BracketLine bracketLine, int fieldIndex)
        {
            var x = 0;
            var position = 0;

            for (int i = 0; i < fieldIndex; i++, x++)
            {
                position += bracketLine[x].Length + 2;
            }

            return position;
        }

        /// <summary>
        /// Puts carets under the whole bracketed field at fieldIndex and spaces under the others.
        /// For "[ab][c]" and index 1, this gives four spaces followed by "^^^".
        /// </summary>
        private string CreateDebugMarkers(BracketLine bracketLine, int fieldIndex)
        {
            var markBuilder = new StringBuilder();

            for (var i = 0; i < bracketLine.Count; i++)
            {
                if (fieldIndex == i)
                {
                    var debugLength = new string('^', bracketLine[i].Length + 2);
                    markBuilder.Append(debugLength);
                }
                else
                {
                    var debugLength = new string(' ', bracketLine[i].Length + 2);
                    markBuilder.Append(debugLength);
                }
            }

            return markBuilder.ToString();
        }
    }

    public static class NullableExtensions
    {
        /// <summary>
        /// True only for a closed Nullable&lt;T&gt;, such as int?. It is false for reference types
        /// and for Nullable&lt;&gt; itself.
        /// </summary>
        public static bool IsNullable(this Type type)
        {
            return type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>);
        }
    }
}
