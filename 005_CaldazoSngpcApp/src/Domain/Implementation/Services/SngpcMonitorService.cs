using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services;
using IoC;
using IoC.Attributes;

namespace Caldazo.Sngpc.App.Domain.Implementation.Services
{
    /// <summary>
    /// Pergunta ao web service do SNGPC (ConsultaDadosArquivoSNGPC) pelo estado de cada mensagem
    /// enviada que a ANVISA ainda não validou. A resposta diz se o arquivo foi validado e aceito
    /// ("Validado: SIM", "Aceito: NÃO") e, depois de "Erros:", os erros encontrados; a mensagem
    /// validada guarda o resultado e a tela é avisada (ISngpcSynchronizerView).
    /// </summary>
    [DependencyForSetup(typeof(ISngpcMonitorService), "caldazo.sngpc.release")]
    public class SngpcMonitorService : ISngpcMonitorService
    {
        private static readonly Regex VALIDATED_REGEX = new Regex(@"Validado:\s*(?<value>SIM|NÃO)", RegexOptions.IgnoreCase);
        private static readonly Regex ACCEPTED_REGEX = new Regex(@"Aceito:\s*(?<value>SIM|NÃO)", RegexOptions.IgnoreCase);
        private static readonly Regex ERRORS_REGEX = new Regex(@"Erros:\s*(?<errors>.*)$", RegexOptions.Singleline);

        [Inject]
        private ICurrentConfig _currentConfig;

        [Inject]
        private ISngpcSynchronizerView _synchronizerView;

        public SngpcMonitorService()
        {
            I.Solve(this);
        }

        public void SyncHash()
        {
            var sngpc = new Psicotropicos.Lib.br.gov.anvisa.sngpc.sngpc();
            var cnpj = _currentConfig.Cnpj.NumbersOnly();

            foreach (var message in TopMessage.SelectNotValidated().Where(x => x.State == TopMessageStates.Sended && !string.IsNullOrEmpty(x.Hash)))
            {
                var answer = sngpc.ConsultaDadosArquivoSNGPC(_currentConfig.AnvisaEmail, _currentConfig.AnvisaPassword, cnpj, message.Hash);

                // Ainda não validada (ou não encontrada): fica aguardando validação.
                if (!IsYes(VALIDATED_REGEX.Match(answer)))
                    continue;

                var accepted = IsYes(ACCEPTED_REGEX.Match(answer));
                message.Validated = true;
                message.Accepted = accepted;
                message.ValidationDate = DateTime.Now;
                message.ValidationResponse = Encoding.UTF8.GetBytes(ERRORS_REGEX.Match(answer).Groups["errors"].Value.Trim());
                message.State = accepted ? TopMessageStates.Accepted : TopMessageStates.NotAccepted;
                message.Update();

                _synchronizerView.MessageValidated(message.Hash, accepted);
            }
        }

        private static bool IsYes(Match match)
        {
            return match.Success && match.Groups["value"].Value.ToUpper() == "SIM";
        }
    }
}
