using System.Globalization;
using System.Text;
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
            if (text == null)
                return string.Empty;

            var builder = new StringBuilder(text.Length);
            foreach (var c in text.Normalize(NormalizationForm.FormD))
            {
                if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                    builder.Append(c);
            }

            return SpacesInExcess.Replace(builder.ToString().Normalize(NormalizationForm.FormC), " ").Trim();
        }
    }
}
