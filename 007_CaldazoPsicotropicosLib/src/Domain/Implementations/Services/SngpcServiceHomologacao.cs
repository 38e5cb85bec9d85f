namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Services
{
    using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
    using Caldazo.Psicotropicos.Lib.RegistryData;
    using IoC.Attributes;
    using TalnoZa.Utils;

    /// <summary>
    /// Implementation sngpc service in homologation mode.
    /// </summary>
    /// <seealso cref="Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.ISngpcService" />
    public partial class SngpcServiceHomologacao : ISngpcService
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
            // Uses the homologation endpoint proxy, not the production one, so files sent through
            // this class go to the test environment.
            var sngpcService = new br.gov.anvisa.homologacao.sngpc();

            // Same contract as the release version; only the target service differs, and the reply
            // text is returned unchanged.
            return sngpcService.EnviaArquivoSNGPC(email, password, fileBuf, hash);
        }
    }
}
