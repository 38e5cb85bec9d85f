using System;
using System.Text.RegularExpressions;

namespace Caldazo.Psicotropicos.Lib.Utils
{
    /// <summary>
    /// Limpeza de textos para comparação.
    /// </summary>
    public static class Clean
    {
        private static readonly Regex SpacesInExcess = new Regex(@"\s+");

        /// <summary>
        /// Tira os acentos e junta os espaços repetidos num só, sem espaços nas pontas:
        /// "  São   Paulo " fica "Sao Paulo". Null fica vazio.
        /// </summary>
        public static string RemoveAccentsAndSpacesInExcess(string text)
        {
            return SpacesInExcess.Replace(TalnoZa.CaldazoUtils.RemoveAccents(text), " ").Trim();
        }

        /// <summary>
        /// Só letras e números: "12.345.678/0001-90" fica "12345678000190".
        /// </summary>
        public static string RemoveSymbols(string text)
        {
            return XmlAdapters.XmlAdapter.RemoveSymbols(text);
        }

        /// <summary>
        /// CNPJ formatado: "12345678000190" fica "12.345.678/0001-90".
        /// </summary>
        public static string ToCnpj(string text)
        {
            return text.ToCnpjFormat();
        }
    }
}
