using System;
using System.Linq;
using System.Threading;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Events;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Listeners;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Validation.ErrorTypes;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using Caldazo.Sngpc.App.Sections.Sync.Items;
using IoC;
using IoC.Attributes;

namespace Caldazo.Sngpc.App.Sections.Sync.Section
{
    /// <summary>
    /// Presenter da seção de transmissão: lista as mensagens, faz e envia a mensagem de um período
    /// (validada antes), acompanha o estado das enviadas e repassa à tela os avisos do envio
    /// (ITopMessageListener). O trabalho demorado roda fora da thread da interface.
    /// </summary>
    internal class SyncSectionPresenter : ISyncSectionPresenter, ITopMessageListener
    {
        private readonly ISyncSectionView _view;
        private readonly ISyncSectionModel _model;
        private TopMessageItem _selectedItem;

        [Inject]
        private IUiThreadService _ui;

        [Inject]
        private IMovimentationsFeature _movimentationsFeature;

        [Inject]
        private ISngpcMonitorService _sngpcMonitorService;

        [Inject]
        private ITopMessageEvents _topMessageEvents;

        public SyncSectionPresenter(ISyncSectionView view, ISyncSectionModel model)
        {
            I.Solve(this);
            _view = view;
            _model = model;
            _topMessageEvents.Register(this);
            // The section's window is gone: no more notices for it.
            ((System.Windows.Forms.Control)view).Disposed += (sender, e) => _topMessageEvents.Unregister(this);
        }

        public void Refresh()
        {
            _view.FillMessagesList(_model.SelectMessages());
        }

        /// <summary>
        /// Faz a mensagem do período pedido, valida as movimentações dele (com a tela de validação)
        /// e a envia; se o usuário cancela diante dos erros, nada é enviado.
        /// </summary>
        public void SendMovimentationMessage()
        {
            RunInBackground(() =>
            {
                _movimentationsFeature.NewPendingMessage();

                var message = TopMessage.SelectAllPending().FirstOrDefault(x => x.MessageType == MessageTypes.Movimentations);
                if (message == null)
                    return;

                _ui.ActionAsync(Refresh);

                // Resolvida aqui: a validação depende dos serviços de sincronização.
                var results = new DependencyHolder<IValidationFeature>().Dependency.ValidateMovimentations(message.StartDate, message.EndDate);
                if (results.Status == ValidationStatus.CanceledByUser)
                {
                    // Nada é enviado; a mensagem fica com erro de pré-validação e sai no próximo envio.
                    message.State = TopMessageStates.FailOnValidation;
                    message.IsPending = false;
                    message.Update();
                    return;
                }

                // Erros que o usuário mandou ignorar não barram o envio.
                if (results.Status == ValidationStatus.IgnoredByUser)
                {
                    message.IgnoreValidation = true;
                    message.Update();
                }

                _movimentationsFeature.SendPendingMessage();
            });
        }

        public void SendInventoryMessage()
        {
            var inventoryDate = DateTime.Now.Date;
            if (_view.AskForInventoryDateToSend(ref inventoryDate))
                new DependencyHolder<IInventoryFeature>().Dependency.StartExportInventory(inventoryDate, false, results => _ui.ActionAsync(Refresh));
        }

        public void ImportInventory()
        {
            new DependencyHolder<IInventoryFeature>().Dependency.StartImportInventory(results => _ui.ActionAsync(Refresh));
        }

        public void FinalizeInventory()
        {
            if (new DependencyHolder<IInventoryFeature>().Dependency.FinalizeInventory())
                Refresh();
        }

        public void SaveInventoryOnFile()
        {
            var inventoryDate = DateTime.Now.Date;
            string xmlFilename;
            if (_view.AskForInventoryDateToSend(ref inventoryDate) && _view.AskForFilenameToSaveInventory(out xmlFilename))
                new DependencyHolder<IInventoryFeature>().Dependency.SaveInventory(inventoryDate, xmlFilename);
        }

        public void ChangeSelectedItem(TopMessageItem selectedItem)
        {
            _selectedItem = selectedItem;
            if (selectedItem == null)
            {
                _view.EmptyMessageDetails();
                _view.DisableRemoveButton();
                return;
            }

            _view.ShowMessageDetails(selectedItem.Model);
            if (CanRemove(selectedItem))
                _view.EnableRemoveButton();
            else
                _view.DisableRemoveButton();
        }

        /// <summary>
        /// Mensagem que não chegou à ANVISA é reenviada; as demais têm os detalhes abertos.
        /// </summary>
        public void ActivateSelectedItem()
        {
            if (_selectedItem == null)
                return;

            if (_selectedItem.State == TopMessageStates.FailOnSend)
            {
                var hash = _selectedItem.Model.Hash;
                RunInBackground(() =>
                {
                    _movimentationsFeature.ResendMessage(hash);
                    _movimentationsFeature.SendPendingMessage();
                });
            }
            else
            {
                _view.ExpandDetails();
            }
        }

        public void RemoveSelectedItem()
        {
            if (_selectedItem == null || !CanRemove(_selectedItem))
                return;

            new TopMessage(_selectedItem.Model.Id.GetValueOrDefault()).Delete();
            ChangeSelectedItem(null);
            Refresh();
        }

        /// <summary>
        /// Pergunta à ANVISA o estado das mensagens enviadas (ISngpcMonitorService) e atualiza a lista.
        /// </summary>
        public void Synchronize()
        {
            RunInBackground(() => _sngpcMonitorService.SyncHash());
        }

        /// <summary>
        /// Só sai da lista a mensagem cujas movimentações não ficaram com a ANVISA.
        /// </summary>
        private static bool CanRemove(TopMessageItem item)
        {
            var state = item.State;
            return state == TopMessageStates.FailOnSend || state == TopMessageStates.FailOnValidation ||
                   state == TopMessageStates.NotAccepted;
        }

        private void RunInBackground(Action action)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    _ui.ShowErrorMessage("Transmissão", e.Message);
                }
                finally
                {
                    _ui.ActionAsync(Refresh);
                }
            });
        }

        #region ITopMessageListener Members

        public void Updated()
        {
            _ui.ActionAsync(Refresh);
        }

        public void OnSendSuccess(string hash)
        {
            _ui.ActionAsync(() => _view.ShowSendSuccessPopup(hash));
        }

        public void OnSendFail(string hash)
        {
            _ui.ActionAsync(() => _view.ShowSendFailPopup(hash));
        }

        public void OnPending(string hash)
        {
            _ui.ActionAsync(() => _view.ShowPendingPopup(hash));
        }

        public void OnSendConnectionFail(string hash, Exception exception)
        {
            _ui.ActionAsync(() => _view.ShowSendFailPopup(hash));
        }

        public void OnValidationError(string hash, ValidationResults<MovimentationErrorTypes> validationResults)
        {
            _ui.ActionAsync(() => _view.ShowValidationErrorPopup(hash, validationResults));
        }

        public void OnStartSending()
        {
        }

        public void OnFinishSending()
        {
        }

        public void OnStartValidating()
        {
        }

        #endregion
    }
}
