namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    using System.Diagnostics;
    using System.Linq;

    /// <summary>
    /// The queries of the homologation service: the same as the release ones, over the
    /// homologation proxy.
    /// </summary>
    public partial class SngpcServiceHomologacao
    {
        /// <summary>
        /// Validates the user data in the web service ANVISA (homologation).
        /// </summary>
        public bool ValidaUsuario(string email, string senha)
        {
            var sngpc = new br.gov.anvisa.homologacao.sngpc();
            return sngpc.ValidarUsuario(email, senha).ToLower().Trim().Equals("ok");
        }

        /// <summary>
        /// Gets the message information from ANVISA's web service (homologation); the reply is
        /// only traced.
        /// </summary>
        public void GetMessageInfo(string email, string password, string cnpj, string hash)
        {
            Trace.WriteLine($"Verificando mensagem com hash '{hash}'");

            string cnpjOnlyNumberbers = new string(cnpj.Where(char.IsNumber).ToArray());

            var sngpc = new br.gov.anvisa.homologacao.sngpc();

            string retorn = sngpc.ConsultaDadosArquivoSNGPC(email, password, cnpjOnlyNumberbers, hash);
            Trace.WriteLine($"Resposta: '{retorn}'");
        }
    }
}
