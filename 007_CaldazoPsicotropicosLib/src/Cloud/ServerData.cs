using System.Collections.Generic;

using Caldazo.Psicotropicos.Lib.Data.Entities;

namespace Caldazo.Psicotropicos.Lib.Cloud {
    /// <summary>
    /// Classe que contém os parâmetros para obter os servidores cloud
    /// </summary>
    public class ServerData {
        /// <summary>
        /// New instances start OffLine until a check proves otherwise.
        /// </summary>
        public ServerData() {
            Status = ServerStatus.OffLine;
        }
        /// <summary>
        /// Armazena o estado atual do servidor
        /// </summary>
        public ServerStatus Status { get; set; }

        /// <summary>
        /// Left null until assigned.
        /// </summary>
        public List<AccessProfile> AccessProfiles { get; set; }

        public string Password { get; set; }

    }
}
