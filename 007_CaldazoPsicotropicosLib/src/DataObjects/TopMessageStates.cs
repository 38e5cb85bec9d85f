using Caldazo.Psicotropicos.Lib.Cloud;

namespace Caldazo.Psicotropicos.Lib.DataObjects {
    /// <summary>
    /// Estados possiveis para mensagens (CS Messages)
    /// </summary>
    public enum TopMessageStates {
        /// <summary>
        /// Mensagem foi enviada
        /// </summary>
        Sended = 0,

        /// <summary>
        /// Mensagem não foi enviada
        /// </summary>
        FailOnSend = 1,

        /// <summary>
        /// Mensagem foi aceita pelo servidor
        /// </summary>
        Accepted = 2,

        /// <summary>
        /// A mensagem não foi aceita pelo servidor
        /// </summary>
        NotAccepted = 3,

        /// <summary>
        /// Mensagem foi processada pelo servidor
        /// </summary>
        Processed = 4,

        /// <summary>
        /// Mensagem salva, porem não enviada
        /// </summary>
        Saved = 5,

        /// <summary>
        /// Mensagem não é mais valida para envio
        /// </summary>
        Old = 6,

        /// <summary>
        /// Pacote importado de outra máquina
        /// </summary>
        Imported = 7,

        /// <summary>
        /// Pacote pendente
        /// </summary>
        Pending = 8,

        /// <summary>
        /// Erro ao validar arquivo localmente
        /// </summary>
        FailOnValidation = 9,
    }
}
