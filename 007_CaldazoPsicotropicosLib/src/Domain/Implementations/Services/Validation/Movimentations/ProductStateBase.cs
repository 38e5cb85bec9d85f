namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Validation.Movimentations
{
    /// <summary>
    /// Manipula o estado de um produto e suas movimentações.
    /// </summary>
    public class ProductStateBase
    {
        /// <summary>
        /// Textos das movimentações.
        /// </summary>
        protected readonly static string[] MOVIMENTATION_TEXTS = new string[] { "COMPRA", "VENDA", "TRANSFERÊNCIA", "PERDA" };
    }
}
