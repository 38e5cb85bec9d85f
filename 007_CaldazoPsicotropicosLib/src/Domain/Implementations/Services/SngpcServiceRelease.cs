namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    using System;
    using System.Data;
    using System.Diagnostics;
    using System.Linq;
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
    using Caldazo.Psicotropicos.Lib.RegistryData;
    using IoC.Attributes;
    using TalnoZa.Utils;

    /// <summary>
    /// Implementation sngpc service.
    /// </summary>
    /// <seealso cref="Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.ISngpcService" />
    [DependencyForSetup(typeof(ISngpcService), "caldazo.sngpc.release")]
    public class SngpcServiceRelease : ISngpcService
    {
        /// <summary>
        /// Sends the file to SNGPC.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <param name="password">The password.</param>
        /// <param name="hash">The hash.</param>
        /// <param name="fileBuf">The file data to send.</param>
        /// <returns>The SNGPC protocol result.</returns>
        /// <exception cref="AnvisaServiceException">
        /// <para>If the Anvisa service is down.</para>
        /// <para>Se o serviço da anvisa está fora do ar.</para>
        /// </exception>
        public string SendFileToSngpc(string email, string password, string hash, byte[] fileBuf)
        {
            // A new proxy is created per call, so no connection or timeout settings are shared
            // between calls.
            var sngpcService = new br.gov.anvisa.sngpc.sngpc();

            // The send is synchronous and returns the service's reply text; network and SOAP
            // failures surface as the proxy's own exceptions.
            return sngpcService.EnviaArquivoSNGPC(email, password, fileBuf, hash);
        }

        /// <summary>
        /// Validates the user data in the web service ANVISA.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <param name="senha">The senha.</param>
        /// <returns><c>true</c> if the user exists, otherwise <c>false</c>.</returns>
        /// <exception cref="AnvisaServiceException">
        /// <para>If the Anvisa service is down.</para>
        /// <para>Se o serviço da anvisa está fora do ar.</para>
        /// </exception>
        public bool ValidaUsuario(string email, string senha)
        {
            var sngpc = new br.gov.anvisa.sngpc.sngpc();
            // Only a reply of "ok", ignoring case and surrounding whitespace, counts as valid; any
            // other text returns false. A null reply throws.
            return sngpc.ValidarUsuario(email, senha).ToLower().Trim().Equals("ok");
        }

        /// <summary>
        /// Gets the message information from ANVISA's web service.
        /// </summary>
        /// <param name="email">The email.</param>
        /// <param name="password">The password.</param>
        /// <param name="cnpj">The cnpj.</param>
        /// <param name="hash">The hash.</param>
        /// <exception cref="AnvisaServiceException">
        /// <para>If the Anvisa service is down.</para>
        /// <para>Se o serviço da anvisa está fora do ar.</para>
        /// </exception>
        public void GetMessageInfo(string email, string password, string cnpj, string hash)
        {
            Trace.WriteLine($"Verificando mensagem com hash '{hash}'");

            // Keeps only numeric characters, so a formatted CNPJ such as "12.345.678/0001-90"
            // becomes "12345678000190". A null cnpj throws.
            string cnpjOnlyNumberbers = new string(cnpj.Where(char.IsNumber).ToArray());

            var sngpc = new br.gov.anvisa.sngpc.sngpc();

            // The reply is only traced and never returned or parsed, so callers get no status back
            // from this method.
            string retorn = sngpc.ConsultaDadosArquivoSNGPC(email, password, cnpjOnlyNumberbers, hash);
            Trace.WriteLine($"Resposta: '{retorn}'");
        }
    }
}
