/*
 * Text helpers that fill $key$ placeholders from a dictionary and turn a therapeutic-use value
 * into its display label.
 */
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace Caldazo.Sngpc.App.Helpers
{
    public static class StringExtensions
    {
        private static readonly Regex MarkupRegex = new Regex(@"\$(?<block>[^\$]+)\$", RegexOptions.Compiled | RegexOptions.IgnoreCase);

        public static string ReplaceMarkup(this string source, Dictionary<string, object> map)
        {
            var value = source;
            // Matches are replaced from the last to the first, so each edit leaves the indexes of
            // earlier matches valid. With a=1 and b=2, "Item $a$ of $b$" becomes "Item 1 of 2".
            var matches = MarkupRegex.Matches(value).Cast<Match>().OrderByDescending(match => match.Index).ToArray();
            if (map != null)
            {
                foreach (var match in matches)
                {
                    var key = match.Groups["block"].IfNotNull(group => group.Value);
                    // Keys absent from the map leave their placeholder unchanged, and a null map
                    // returns the source as is.
                    if (key != null && map.ContainsKey(key))
                    {
                        var replacement = map[key].IfNotNull(o => o.ToString()) ?? string.Empty;
                        value = value.Remove(match.Index, match.Length)
                                     .Insert(match.Index, replacement);
                    }
                }
            }
            
            return value;
        }

        public static string GetClassText(this TherapeuticUse therapeuticUse)
        {
            switch (therapeuticUse)
            {
                case TherapeuticUse.Restricted:
                    return "Controlado";
                case TherapeuticUse.Antibiotics:
                    return "Antibiótico";
                // Values other than Restricted and Antibiotics throw.
                default:
                    throw new ArgumentOutOfRangeException("therapeuticUse", therapeuticUse, null);
            }
        }
    }
}
