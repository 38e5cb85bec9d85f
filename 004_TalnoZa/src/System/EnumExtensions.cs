/*
 * Reads display text from attributes on enum members and maps text back to members. Each lookup
 * finds the member's field by the name that ToString gives and reads one attribute from it,
 * falling back to ToString when the attribute is missing. FindByDescription walks all values of
 * the enum type and compares their descriptions.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.ComponentModel;
using System.Reflection;
using TalnoZa.Attributes;

namespace System
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Obtém a Description de um enum
        /// </summary>
        /// <param name="enum">Enum</param>
        /// <returns>String que contem a description, caso não exista o ToString é retornado</returns>
        public static string GetDescription(this Enum @enum)
        {
            // Returns the DescriptionAttribute text or, when there is none, the member name; for
            // example, a member declared [Description("Ativo")] A returns "Ativo".
            return TextFromAttribute<DescriptionAttribute>(@enum, (desc) => desc.Description);
        }

        /// <summary>
        /// Recupera informações de um atributo de um enum
        /// </summary>
        /// <typeparam name="TAttribute">Tipo do atributo</typeparam>
        /// <param name="enum">Enum</param>
        /// <param name="getTextFunc">Função que é usada para recuperar a informação citada</param>
        /// <returns>string referente a informção contida no tipo de atributo definido em TAttribute.
        /// Caso não existe tal atributo é retornado o ToString de enum</returns>
        public static string TextFromAttribute<TAttribute>(this Enum @enum, Func<TAttribute, string> getTextFunc) where TAttribute : Attribute
        {
            // ToString gives the member name for a defined single value. For combined flags such
            // as "A, B", or for an undefined number, no field has that name, so fi is null and
            // that text is returned as it is.
            FieldInfo fi = @enum.GetType().GetField(@enum.ToString());
            string textFromAttr = @enum.ToString();

            if (fi != null)
            {
                // Only attributes declared on the field itself are read, and the first one of the
                // requested type is used.
                TAttribute tAttr = fi.GetCustomAttributes(typeof(TAttribute), false).Cast<TAttribute>().FirstOrDefault();
                if (tAttr != null)
                {
                    textFromAttr = getTextFunc(tAttr);
                }
            }
            return textFromAttr;
        }

        /// <summary>
        /// O mesmo que GetAbbreviation: o texto com que FillWithEnumAbbreviation preenche as caixas.
        /// </summary>
        public static string GetAbbrev(this Enum @enum)
        {
            return @enum.GetAbbreviation();
        }

        /// <summary>
        /// Obtém um abbreviation de um abbreviation de um enum
        /// </summary>
        /// <param name="enum">Enum</param>
        /// <returns>String que contem o abbreviation, caso não exista o ToString é retornado</returns>
        public static string GetAbbreviation(this Enum @enum)
        {
            var attributes = (AbbreviationAttribute[])@enum.GetType().GetField(@enum.ToString()).GetCustomAttributes(typeof(AbbreviationAttribute), false);
            // Returns the first AbbreviationAttribute's Text, or the member name when the field
            // carries none.
            return attributes != null && attributes.Length > 0 ? attributes[0].Text : @enum.ToString();
        }

        /// <summary>
        /// Procura a enum baseada em sua descrição
        /// </summary>
        /// <typeparam name="TEnum">Tipo do enum</typeparam>
        /// <param name="description">Descrição</param>
        /// <returns>Enum baseada na sua descrição</returns>
        public static TEnum FindByDescription<TEnum>(string description)
        {
            Type enumType = typeof(TEnum);
            //verifica se é nullable
            enumType = Nullable.GetUnderlyingType(enumType) ?? enumType;
            // Compares with ordinal case-insensitive matching against GetDescription, which falls
            // back to the member name, so members without a Description match by name. The first
            // hit in GetValues order wins; for example, "ativo" finds a member described "Ativo".
            // With no match FirstOrDefault gives null: for a nullable TEnum the result is null,
            // while for a plain enum the unboxing of null throws NullReferenceException.
            return (TEnum)(object)Enum.GetValues(enumType).Cast<Enum>().FirstOrDefault((@enum) => string.Compare(@enum.GetDescription(), description, StringComparison.OrdinalIgnoreCase) == 0);
        }

        /// <summary>
        /// Obtém a string que existe no atributo XmlEnum
        /// </summary>
        /// <param name="enum">Enum</param>
        /// <returns>string do atributo XmlEnum, caso não exista o ToString é retornado</returns>
        public static string GetXmlEnum(this Enum @enum)
        {
            var attributes = (XmlEnumAttribute[])@enum.GetType().GetField(@enum.ToString()).GetCustomAttributes(typeof(XmlEnumAttribute), false);
            // Returns the first XmlEnumAttribute's Name, or the member name when the field has
            // none.
            return attributes != null && attributes.Length > 0 ? attributes[0].Name : @enum.ToString();
        }

    }
}
