/*
 * Static string helpers keep only ASCII digits, strip combining accents, truncate with an
 * ellipsis, and replace substrings with optional case-insensitive matching.
 */
using System;
using System.Globalization;
using System.Text;
using System.Web;

namespace SoftwareERP.Lib.Util
{
    public class StringUtil
    {
        /// <summary>
        /// Keeps only the characters 0–9, in order; "(11) 98-7" gives "11987". A null input throws
        /// when iterated.
        /// </summary>
        public static string GetOnlyNumbers(string value)
        {
            string numbers = "1234567890";
            string retorno = "";

            foreach (char item in value)
            {
                if (numbers.IndexOf(item) >= 0)
                {
                    retorno = retorno + item;
                }
            }

            return retorno;
        }

        /// <summary>
        /// Decomposes to FormD, drops NonSpacingMark characters and recomposes to FormC, so "ação"
        /// becomes "acao". Null or empty input gives an empty string.
        /// </summary>
        public static string RemoveAccents(string inputString)
        {
            if (inputString == "" || inputString == null)
            {
                return "";
            }

            string stFormD = inputString.Normalize(NormalizationForm.FormD);
            StringBuilder sb = new StringBuilder();

            for (int ich = 0; ich < stFormD.Length; ich++)
            {
                UnicodeCategory uc = System.Globalization.CharUnicodeInfo.GetUnicodeCategory(stFormD[ich]);
                if (uc != UnicodeCategory.NonSpacingMark)
                {
                    sb.Append(stFormD[ich]);
                }
            }

            return (sb.ToString().Normalize(NormalizationForm.FormC));
        }

        /// <summary>
        /// Cuts the text to sizeString characters and appends "...", so "abcdef" with 4 gives
        /// "abcd...". A negative size or a shorter string leaves the text as is, and null or empty
        /// gives an empty string.
        /// </summary>
        public static string BreakString(string inputString, int sizeString)
        {
            if (string.IsNullOrEmpty(inputString))
            {
                return "";
            }

            if (sizeString >= 0 && inputString.Length > sizeString)
            {
                inputString = inputString.Substring(0, sizeString);
                inputString += "...";
            }

            return inputString.Normalize(NormalizationForm.FormC);
        }

        public static string Replace(string strReplace1, string strReplace2, string strContent, bool blnIgnoreCase)
        {
            if (!blnIgnoreCase)
            {
                return strContent.Replace(strReplace1, strReplace2);
            }
            else
            {
                // Compares lowercased windows from left to right and splices in strReplace2. It
                // then skips past the inserted text, so that text is not scanned again, and the
                // loop bound is recomputed as the length changes. Example: replacing "ab" with "X"
                // in "AbcaB" gives "XcX".
                for (int i = 0; i < strContent.Length - strReplace1.Length + 1; i++)
                {
                    if (strReplace1.ToLower() == strContent.Substring(i, strReplace1.Length).ToLower())
                    {
                        strContent = strContent.Substring(0, i) + strReplace2 + strContent.Substring(strReplace1.Length + i);

                        i += strReplace2.Length - 1;
                    }
                }

                return strContent;
            }
        }
    }
}
