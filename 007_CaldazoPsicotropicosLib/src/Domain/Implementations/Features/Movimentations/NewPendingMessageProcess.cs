/*
 * Creates a new pending movimentations message for a period the user picks; the send process in
 * the same folder picks it up later. Execute runs the checks that need no input first: no send in
 * progress, credentials when required, and the CNPJ and CPF lengths. It then asks for the ANVISA
 * login and the dates, validates the period, drops messages that ended in error and stores the new
 * one. The message XML is hashed as ISO-8859-1, stored as Pending, and its hash is announced
 * through ITopMessageEvents. Validation failures and cancellation end as plain messages in the
 * view.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Configurations;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Exceptions;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Exceptions;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Events;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Features.Movimentations;
using Caldazo.Psicotropicos.Lib.Sngpc2.Movimentations;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Features.Movimentations
{
    public class NewPendingMessageProcess
    {
        [Inject]
        private IAnvisaService _anvisaService;

        [Inject]
        private ICurrentConfig _currentConfig;

        [Inject]
        private ISendNewMessageView _view;

        [Inject]
        private ITopMessageEvents _topMessageEvents;

        public NewPendingMessageProcess()
        {
            I.Solve(this);
        }

        /// <summary>
        /// The three checks before AskForAnvisaLogin need no user input, so a misconfigured
        /// drugstore fails without a login prompt. If AskForDates returns false, nothing happens
        /// and no message is shown.
        /// </summary>
        public void Execute()
        {
            try
            {
                ValidateSngpcStatus();
                ValidatePasswordRequired();
                ValidateDrugstoreInfo();

                if (!_view.AskForAnvisaLogin())
                    throw new CanceledByUserException();

                DateTime startDate;
                DateTime endDate;

                if (_view.AskForDates(out startDate, out endDate))
                {
                    // Dates are validated before RemoveErrorMessages, so an invalid period leaves
                    // the errored messages in place; an empty period is detected only later, after
                    // they are removed.
                    ValidateMessageDates(startDate, endDate);
                    RemoveErrorMessages();
                    CreateNewPendingMessage(startDate, endDate);
                }
            }
            catch (CanceledByUserException)
            {
                _view.ShowMessage("Envio de movimentações cancelado pelo usuário.");
            }
            catch (ValidationException exc)
            {
                _view.ShowMessage(exc.Message);
            }
            catch (FeatureException exc)
            {
                _view.ShowMessage(exc.Message);
            }
        }

        private void RemoveErrorMessages()
        {
            // Messages that failed to send or to validate are dropped, so the new period takes
            // their place.
            TopMessage.RemoveWithError();
        }

        /// <summary>
        /// Compares dates only, ignoring time. Example: with today as day 20 and the last locked
        /// end date as day 14, a period from day 15 to day 19 passes; starting on day 14 or ending
        /// on day 20 is rejected.
        /// </summary>
        private void ValidateMessageDates(DateTime startDate, DateTime endDate)
        {
            if (startDate.Date > endDate.Date)
                throw new ValidationException("A data inicial deve ser anterior ou igual à data final.");

            // The current day is still open, so only closed days can be sent.
            if (endDate.Date >= DateTime.Now.Date)
                throw new ValidationException("Não é possível enviar as movimentações do dia de hoje ou de datas futuras.\r\nInforme uma data final anterior a hoje.");

            // Days already in a pending, sent, imported or accepted message, or before the last
            // confirmed inventory, are closed.
            var lastLockedDate = TopMessage.SelectLastLockedEndDate();
            if (startDate.Date <= lastLockedDate.Date)
                throw new ValidationException(string.Format("As movimentações até {0:dd/MM/yyyy} já foram informadas para a ANVISA.\r\nInforme uma data inicial posterior a essa data.", lastLockedDate));
        }

        private void ValidateSngpcStatus()
        {
            if (TopMessage.HasPending())
                throw new ValidationException("Não é possível enviar as movimentações.\r\nJá existe um envio de movimentações ou de inventário em andamento.\r\nVerifique na tela de Transmissão.");
        }

        private void ValidatePasswordRequired()
        {
            if (!MainConfig.Instance.RequiredPasswordToSendXML)
                return;

            if (string.IsNullOrEmpty(_currentConfig.AnvisaEmail) || string.IsNullOrEmpty(_currentConfig.AnvisaPassword))
                throw new ValidationException("Não é possível enviar as movimentações.\r\nInforme o e-mail e a senha de acesso ao SNGPC nos dados da drogaria.");
        }

        /// <summary>
        /// Lengths are counted on the result of NumbersOnly, and a null result counts as empty, so
        /// it fails the check.
        /// </summary>
        private void ValidateDrugstoreInfo()
        {
            // The message header carries the drugstore's CNPJ and the sender's CPF, digits only.
            if ((_currentConfig.Cnpj.NumbersOnly() ?? "").Length != 14)
                throw new ValidationException("Não é possível enviar as movimentações.\r\nO CNPJ da drogaria não está cadastrado corretamente.");

            if ((_currentConfig.Cpf.NumbersOnly() ?? "").Length != 11)
                throw new ValidationException("Não é possível enviar as movimentações.\r\nO CPF do responsável técnico não está cadastrado corretamente.");
        }

        /// <summary>
        /// Called on the filled-in message before any XML is built, so an empty period stores
        /// nothing.
        /// </summary>
        private void ValidateEmptyMessage(TopMessage topMessage)
        {
            if (!TopMessage.HaveMovimentations(topMessage))
                throw new ValidationException("Não há movimentações no período informado.\r\nNenhuma mensagem foi criada.");
        }

        /// <summary>
        /// The hash is computed from the ISO-8859-1 text. SetXml is then called again with UTF-8
        /// bytes, the form that SendPendingMessageProcess decodes with UTF-8 before sending.
        /// </summary>
        private void CreateNewPendingMessage(DateTime startDate, DateTime endDate)
        {
            var topMessage = new TopMessage();

            topMessage.StartDate = startDate;
            topMessage.EndDate = endDate;
            topMessage.DrugstoreCNPJ = _currentConfig.Cnpj;
            topMessage.EmployeeCPF = _currentConfig.Cpf;
            topMessage.IsPending = true;
            topMessage.MessageType = MessageTypes.Movimentations;
            topMessage.State = TopMessageStates.Pending;

            ValidateEmptyMessage(topMessage);

            var xml = GetXml(topMessage);
            var hash = _anvisaService.GenerateHash(xml, Encoding.GetEncoding("ISO-8859-1"));
            topMessage.Hash = hash;
            topMessage.SetXml(xml.GetBytes(Encoding.UTF8));
            // OnPending fires only after Insert returns, with the same hash stored in the message.
            topMessage.Insert();

            _topMessageEvents.OnPending(hash);
        }

        /// <summary>
        /// The writer reports ISO-8859-1 through StringWriterWithEncoding, so XmlTextWriter
        /// declares that encoding instead of the UTF-16 a plain StringWriter reports; the text
        /// itself accumulates in the StringBuilder.
        /// </summary>
        private string GetXml(TopMessage topMessage)
        {
            var builder = new StringBuilder();

            var writer = new XmlTextWriter(new StringWriterWithEncoding(builder, Encoding.GetEncoding("ISO-8859-1")))
                             {Formatting = Formatting.Indented};

            var messagePack = _anvisaService.CreateMovimentationPack(topMessage);
            _anvisaService.WriteToXml(messagePack, writer);

            var xml = builder.ToString();
            topMessage.SetXml(Encoding.GetEncoding("ISO-8859-1").GetBytes(xml));
            return xml;
        }

        /// <summary>
        /// Only the reported Encoding changes; the content still goes into the StringBuilder passed
        /// in.
        /// </summary>
        private class StringWriterWithEncoding : StringWriter
        {
            private readonly Encoding _encoding;

            public StringWriterWithEncoding(StringBuilder stringBuilder, Encoding encoding)
                : base(stringBuilder)
            {
                if (encoding == null)
                    throw new ArgumentNullException("encoding");

                _encoding = encoding;
            }

            public override Encoding Encoding
            {
                get { return _encoding; }
            }
        }
    }
}
