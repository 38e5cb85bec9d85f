namespace Caldazo.Psicotropicos.Lib.DataObjects {
    /// <summary>
    /// Tipo das mensagens principais
    /// </summary>
    public enum MessageTypes {
        /// <summary>
        /// Mensagens de transferências
        /// </summary>
        Movimentations = 0,

        /// <summary>
        /// Mensagens de inventário
        /// </summary>
        Inventory = 1
    }
}
