using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;

namespace Caldazo.Sngpc.App.Sections.Inputs2.Operations.Exceptions
{
    /// <summary>
    /// Recusa presa a um item do lançamento: a fila seleciona Item e abre a edição dele.
    /// </summary>
    public class ItemValidationException : OperationValidationException
    {
        public ItemValidationException(string message, InteractionItem item) : base(message)
        {
            Item = item;
        }

        public InteractionItem Item { get; private set; }
    }
}
