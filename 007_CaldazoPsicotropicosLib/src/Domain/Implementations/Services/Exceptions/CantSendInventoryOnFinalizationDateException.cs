namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Exceptions
{
    /// <summary>
    /// An inventory dated today can't be sent, because it would block the system.
    /// </summary>
    public class CantSendInventoryOnFinalizationDateException : InventoryServiceValidationException
    {
        public CantSendInventoryOnFinalizationDateException()
            : base("Não é possível enviar o inventário com a data de hoje, pois isso acarretará em bloqueio no sistema.")
        {
        }
    }
}
