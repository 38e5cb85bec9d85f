using System;
using System.Linq;
using System.Text;
using System.Diagnostics;
using System.Text.RegularExpressions;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Events;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Features.Movimentations
{
    /// <summary>
    /// Sends at most one pending report per run, and runs nothing on a day when a send has already
    /// been made.
    /// </summary>
    public class SendPendingMessageProcess
    {
        [Inject]
        private IAnvisaService _anvisaService;

        [Inject]
        private ICurrentConfig _currentConfig;

        [Inject]
        private ITopMessageEvents _topMessageEvents;

        [Inject]
        private IValidationService _validationService;

        public SendPendingMessageProcess()
        {
            I.Solve(this);
        }

        //verifica se realmente é necessário processar
        //verifica se existe alguma mensagem que não foi entregue
        //se possuir, pega a próxima mensagem pendente
        //envia a mensagem
        //recebe a resposta
        //verifica se a mensagem foi realmente aceita pela Anvisa
        //atualiza o banco de dados
        public void Execute()
        {
            // Compares calendar days only, so a send at any hour blocks the rest of that day.
            if (HasMessageSentToday()) return;

            var message = GetNextPendingMessage();
            // Returns with no events raised when nothing is pending.
            if (message == null) return;

            Trace.WriteLine("[SEND MESSAGES] Enviando mensagem pendente...");

            try
            {
                //Faz a validação, caso a mesangem não possuir a flag que evita ela
                if (message.MessageType == MessageTypes.Movimentations && !message.IgnoreValidation)
                {
                    //notifica a interface que vai inciar a validação
                    _topMessageEvents.OnStartValidating();

                    bool validationResult;
                    try
                    {
                        //inicia a validação
                        validationResult = ValidateMessage(message);
                    }
                    catch (Exception exc)
                    {
                        //caso ocorra algum erro
                        var messageContent = $"Erro ao tentar enviar arquivo para a ANVISA.\r\n\r\nErro:\r\n{exc.Message}";

                        //notifica a interface que houve um erro
                        UpdateMessageResults(message, false, messageContent);

                        // The message is already stored as a failure, and OnFinishSending still
                        // runs from the finally block.
                        return;
                    }

                    //caso o resultado da validação seja negativo, finaliza aqui o método
                    if (!validationResult)
                    {
                        // A failed validation takes the message out of the pending set, so later
                        // runs do not retry it.
                        message.State = TopMessageStates.FailOnValidation;
                        message.IsPending = false;
                        message.Update();
                        return;
                    }
                }

                //notifica a interface que vai iniciar o envio
                _topMessageEvents.OnStartSending();

                //envia a mensagem
                SendMessage(message);
            }
            finally
            {
                //notifica a interface que terminou o processo de envio
                _topMessageEvents.OnFinishSending();
            }
        }
        
        private TopMessage GetNextPendingMessage()
        {
            // The oldest period goes first: the message with the earliest EndDate is sent.
            return TopMessage.SelectAllPending().OrderBy(x => x.EndDate).FirstOrDefault();
        }

        private bool ValidateMessage(TopMessage message)
        {
            //se a mensagem for nula, informa o erro
            if (message == null)
                throw new ArgumentNullException("message");

            //verifica o tipo da mensagem e chama o validador o serviço respectivo
            switch (message.MessageType)
            {
                case MessageTypes.Movimentations:
                    //valida mensagem de medicamentos controlados
                    var validationResult = _validationService.ValidateMovimentations(message.StartDate, message.EndDate);

                    //verifica se foram encontrados erros
                    var anyError = validationResult.Errors.Any();
                    if (anyError)
                    {
                        //notifica a interface sobre os erros encontrados nas movimentações
                        _topMessageEvents.OnValidationError(message.Hash, validationResult);
                    }

                    return !anyError;

                case MessageTypes.Inventory:
                    //apenas retorna sucesso, pois não será validado o XML de inventário
                    return true;

                // Any message type other than the two handled here fails the whole send.
                default:
                    //case seja outro valor, que não monitoramos, estoura exceção
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void SendMessage(TopMessage message)
        {
            if (message == null) throw new ArgumentNullException(nameof(message));

            string response;
            try
            {
                response = SendMessageToSngpc(message);
            }
            catch (Exception exc)
            {
                //notifica interface sobre o erro
                _topMessageEvents.OnSendConnectionFail(message.Hash, exc);
                // The message stays pending when the connection fails, so a later run sends it
                // again.
                throw;
            }

            //extrai o sucesso da resposta
            var hasSuccess = TopMessage.IsSuccessResponse(response);

            UpdateMessageResults(message, hasSuccess, response);
        }

        private void UpdateMessageResults(TopMessage message, bool hasSuccess, string response)
        {
            if (hasSuccess)
            {
                //puxa o hash da resposta
                var hash = HASH_REGEX.Match(response).Groups["hash"].Value;
                message.Hash = hash;
            }

            //Atualizar a mensagem
            message.SendDate = DateTime.Now.Date;
            message.IsPending = false;
            message.SendResult = response.GetBytes(Encoding.UTF8);
            message.HasSuccess = hasSuccess;
            message.State = hasSuccess ? TopMessageStates.Sended : TopMessageStates.FailOnSend;
            message.Update();

            //atualiza a interface
            if (hasSuccess)
                _topMessageEvents.OnSendSuccess(message.Hash);
            else
                _topMessageEvents.OnSendFail(message.Hash);
        }
        
        private string SendMessageToSngpc(TopMessage message)
        {
            //obtém a mensagem em string
            var xml = message.GetXml().Decode(Encoding.UTF8);

            //envia para a ANVISA
            return _anvisaService.SendMovimentations(_currentConfig.AnvisaEmail, _currentConfig.AnvisaPassword, xml, message.Hash);
        }
        
        private bool HasMessageSentToday()
        {
            var lastSendDate = TopMessage.SelectLastSendDate();
            return lastSendDate.Date == DateTime.Now.Date;
        }

        /// <summary>
        /// Takes the run of non-whitespace after "O hash calculado foi"; if there is no match, the
        /// hash becomes an empty string.
        /// </summary>
        private static readonly Regex HASH_REGEX =
            new Regex(@"O hash calculado foi (?<hash>[^\s$]+)", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.Singleline);
    }
}
