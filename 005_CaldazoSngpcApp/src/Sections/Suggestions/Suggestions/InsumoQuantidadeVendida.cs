/*
 * Suggestion handler that accepts every error text and answers each one with a fixed message
 * control saying there are no suggestions for the problem. Its regex pulls the quantity,
 * registration number and lot out of an input-sale shortfall error.
 */
using System.Windows.Forms;
using System.Text.RegularExpressions;
using Caldazo.Sngpc.App.Forms;

namespace Caldazo.Sngpc.App.Sections.Suggestions.Suggestions
{
    public class InsumoQuantidadeVendida : ISuggestion
    {
        /// <summary>
        /// Case-insensitive pattern with the named groups quantidade (digits and dots), dcb
        /// (digits) and lote (anything up to the closing parenthesis).
        /// </summary>
        private static Regex mobjErrorRegex = new Regex(
            "INSUMO \\- SAIDA POR VENDA\\: A quantidade vendida \\((?<quantidade>[0-9.]+)\\) do insumo de numero de registro \\((?<dcb>[0-9]+)\\) do lote \\((?<lote>[^\\)]+)\\) e maior que a soma das quantidades de estoque e das transacões de entrada, perda e transferencia.", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);

        /// <summary>
        /// Returns true for any string, including null or empty, so in SuggestionsManager it wins
        /// every lookup that reaches it.
        /// </summary>
        public bool IsErrorMatch(string error)
        {
            return true;
        }

        public System.Windows.Forms.Control CreateSuggestionControl(string error)
        {
            return new MessageSuggestionControl() { Message = "Sem sugestões sobre esse problema." };
        }
    }
}
