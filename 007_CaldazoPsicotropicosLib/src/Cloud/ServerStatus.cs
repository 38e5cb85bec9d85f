using System.ComponentModel;

namespace Caldazo.Psicotropicos.Lib.Cloud {
    /// <summary>
    /// Disponibiliade da nuvem
    /// </summary>
    public enum ServerStatus {
        /// <summary>
        /// Algum erro ou mensagem de timeout
        /// </summary>
        [Description("OffLine")]
        OffLine = 0,

        /// <summary>
        /// Servidor on-line
        /// </summary>
        [Description("OnLine")]
        OnLine = 1,

        /// <summary>
        /// Verificando a disponibilidade do servidor
        /// </summary>
        [Description("Verificando")]
        Verifying = 2
    }
}
