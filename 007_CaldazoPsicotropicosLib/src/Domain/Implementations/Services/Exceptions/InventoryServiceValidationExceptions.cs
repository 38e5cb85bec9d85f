/*
 * Declares the validation exceptions that block sending an inventory: a date that is not after the
 * last date reported to ANVISA, an SNGPC status that does not allow sending, and an inventory not
 * yet finalized on the ANVISA site. Each one builds its user-facing Portuguese message itself and
 * derives from InventoryServiceValidationException, so a handler for that type catches all three.
 */
using System;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;


namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Exceptions
{
    public class InvalidDateToSendInventoryException : InventoryServiceValidationException
    {
        /// <summary>
        /// The message shows referenceDate minus one day as the last date reported. For example, a
        /// referenceDate of 10 March is shown as 9 March, next to the inventory date.
        /// </summary>
        public InvalidDateToSendInventoryException(DateTime inventoryDate, DateTime referenceDate) 
            : base(string.Format("Não é possível enviar o inventário em uma data igual ou anterior que a ultima data informada para a ANVISA.\r\n\r\nData do envio: {0}\r\nUltima data informada para a ANVISA:{1}", inventoryDate, referenceDate.AddDays(-1)))
        {
        }
    }
    public class InvalidSngpcStatusException : InventoryServiceValidationException
    {
        public InvalidSngpcStatusException(SngpcStatus sngpcStatus)
            : base(GetMessage(sngpcStatus))
        {
        }

        /// <summary>
        /// The message is chosen before the base constructor runs. A status outside the listed
        /// cases throws ArgumentOutOfRangeException while the exception is being built, so the
        /// caller gets that exception instead.
        /// </summary>
        private static string GetMessage(SngpcStatus sngpcStatus)
        {
            switch (sngpcStatus)
            {
                // FinalizeInventoryNeeded and Normal share the same text, which asks the user to
                // finalize the inventory before sending.
                case SngpcStatus.FinalizeInventoryNeeded:
                case SngpcStatus.Normal:
                    return "É necessário finalizar o inventário antes de envia-lo, clique no link \"Finalizar Inventário\" na sessão \"Transmissão\"";
                // Validating points to a previous send still awaiting ANVISA validation, and Error
                // to sends that were rejected.
                case SngpcStatus.Validating:
                    return "Não é possível enviar um inventário enquanto a ANVISA não validar o ultimo envio (em verde).";
                case SngpcStatus.Error:
                    return "Não é possível enviar um inventário enquanto houver envios que não foram aceitos (em vermelho) pela ANVISA.";
                default:
                    throw new ArgumentOutOfRangeException("sngpcStatus");
            }
        }
    }
    /// <summary>
    /// Raised when the inventory has not yet been finalized at ANVISA. The message lists the steps
    /// the pharmacist must follow on the SNGPC site before the send can go on.
    /// </summary>
    public class InventoryConfirmedException : InventoryServiceValidationException
    {
        private const string MESSAGE = "Foi identificado que o seu inventário ainda não foi finalizado na ANVISA.\r\nPara continuar o envio do inventário é necessário que o farmacêutico siga os seguintes passos:\r\n\r\n* Entre no site do SNGPC (sngpc.anvisa.gov.br).\r\n* Digite o seu email e senha de acesso e clique em Entrar.\r\n* Selecione o seu estabelacimento (Drogaria/Farmácia de Manipulação) e clique em Continuar.\r\n* Selecione o modo Responsável Técnico e clique em Continuar.\r\n* No menu a esquerda clique no link \"Finalizar Inventário\".\r\n* Role a tela para baixo até o fim da página e selecione o campo \"Motivo da Finalização\".\r\n* Digite os números de confirmação como está representado na imagem.\r\n* Clique no botão \"Finalizar Inventário\".\r\n";
        /// <summary>
        /// The constructor passes its own string literal to the base constructor.
        /// </summary>
        public InventoryConfirmedException() : base("Foi identificado que o seu inventário ainda não foi finalizado na ANVISA.\r\nPara continuar o envio do inventário é necessário que o farmacêutico siga os seguintes passos:\r\n\r\n* Entre no site do SNGPC (sngpc.anvisa.gov.br).\r\n* Digite o seu email e senha de acesso e clique em Entrar.\r\n* Selecione o seu estabelacimento (Drogaria/Farmácia de Manipulação) e clique em Continuar.\r\n* Selecione o modo Responsável Técnico e clique em Continuar.\r\n* No menu a esquerda clique no link \"Finalizar Inventário\".\r\n* Role a tela para baixo até o fim da página e selecione o campo \"Motivo da Finalização\".\r\n* Digite os números de confirmação como está representado na imagem.\r\n* Clique no botão \"Finalizar Inventário\".\r\n")
        { }
    }
}
