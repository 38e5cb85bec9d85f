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
        Inventory = 1,

        // Names the app (005) reads the movements messages under.
        Movimentation = Movimentations,
        Registry = Movimentations
    }
}
