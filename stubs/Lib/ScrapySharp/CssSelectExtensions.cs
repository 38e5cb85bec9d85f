// Stand-in for ScrapySharp (ScrapySharp.Extensions.CssSelect), not served by the NuGet registry
// here; works over the real HtmlAgilityPack. Written from its caller in 005 (Anvisa/WebAnvisa.cs):
// GetNextSibling, and descendant selectors made of steps like "td", "table.formulario", "input[name=coInventario]" or
// "select[name='X'] option".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using HtmlAgilityPack;

namespace ScrapySharp.Extensions
{
    public static class CssSelectExtensions
    {
        private static readonly Regex StepPattern = new Regex(
            @"^(?<tag>[a-zA-Z0-9*]*)(?<classes>(\.[-_a-zA-Z0-9]+)*)(\[(?<attr>[-_a-zA-Z0-9]+)(=['""]?(?<value>[^'""\]]*)['""]?)?\])?$");

        public static IEnumerable<HtmlNode> CssSelect(this HtmlNode node, string selector)
        {
            IEnumerable<HtmlNode> current = new[] { node };
            foreach (var step in selector.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var match = StepPattern.Match(step);
                // Each step must be a tag, classes and at most one [attr] or [attr=value], joined
                // only by descendant spaces. Child combinators, pseudo-classes and other attribute
                // operators throw ArgumentException in this stub, while ScrapySharp's CssSelect
                // accepts them.
                if (!match.Success)
                    throw new ArgumentException("Seletor não suportado: " + selector, "selector");

                var predicate = BuildPredicate(match);
                current = current.SelectMany(x => x.Descendants()).Where(predicate).Distinct().ToList();
            }

            return current;
        }

        /// <summary>
        /// The next sibling element with the given tag name (anything else between is skipped).
        /// </summary>
        public static HtmlNode GetNextSibling(this HtmlNode node, string name)
        {
            var sibling = node.NextSibling;
            while (sibling != null && !(sibling.NodeType == HtmlNodeType.Element && string.Equals(sibling.Name, name, StringComparison.OrdinalIgnoreCase)))
                sibling = sibling.NextSibling;
            return sibling;
        }

        private static Func<HtmlNode, bool> BuildPredicate(Match match)
        {
            var tag = match.Groups["tag"].Value;
            var classes = match.Groups["classes"].Value.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            var attr = match.Groups["attr"].Success ? match.Groups["attr"].Value : null;
            var value = match.Groups["value"].Success ? match.Groups["value"].Value : null;

            return node =>
            {
                if (node.NodeType != HtmlNodeType.Element)
                    return false;
                if (tag.Length > 0 && tag != "*" && !string.Equals(node.Name, tag, StringComparison.OrdinalIgnoreCase))
                    return false;
                if (classes.Length > 0)
                {
                    var nodeClasses = node.GetAttributeValue("class", string.Empty).Split(' ');
                    if (!classes.All(c => nodeClasses.Contains(c)))
                        return false;
                }
                if (attr != null)
                {
                    var attribute = node.Attributes[attr];
                    if (attribute == null)
                        return false;
                    if (value != null && attribute.Value != value)
                        return false;
                }
                return true;
            };
        }
    }
}
