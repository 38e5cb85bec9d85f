namespace Caldazo.Sngpc.App.Sections.Inputs2.Entries.Inventory
{
    /// <summary>
    /// Os modos em que os cartões de um inventário são mostrados.
    /// </summary>
    public static class InventoryInputControl
    {
        public enum Modes
        {
            /// <summary>
            /// Os ajustes (a correção) de uma data, que o usuário altera e grava.
            /// </summary>
            Adjust,

            /// <summary>
            /// O inventário a enviar: só para ver e confirmar.
            /// </summary>
            Export
        }
    }
}
