/*
 * Drives the timeline screen between an ITimelineView and an ITimelineModel. The model keeps the
 * page, search filters and selected item between calls, and Refresh reads them to fetch a page,
 * hand it to the view and clear the selection. Actions that change data call Refresh afterwards. A
 * delete builds a transaction queue and a stock count engine, lets the matching delete class fill
 * the queue, adds the count commit, and runs everything on a wait thread.
 */
using System;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Features;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using Caldazo.Sngpc.App.Domain.Implementation.Services;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Deletes;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.App.Security;
using Caldazo.Sngpc.App.Utils;
using Caldazo.Sngpc.App.Sections.Timeline.Operations;
using Caldazo.Sngpc.App.Sections.Timeline.Section.Models;

namespace Caldazo.Sngpc.App.Sections.Timeline.Section
{
    /// <summary>
    /// Controlador da linha do tempo
    /// </summary>
    class TimelineSectionPresenter : ITimelineSectionPresenter
    {
        private readonly ITimelineView _view;
        private readonly ITimelineModel _model;

        public TimelineSectionPresenter(ITimelineView view, ITimelineModel model)
        {
            // Both collaborators are required, so a null fails at construction rather than on the
            // first action.
            if (view == null) throw new ArgumentNullException("view");
            if (model == null) throw new ArgumentNullException("model");

            _view = view;
            _model = model;
        }

        /// <summary>
        /// Atualizar a listagem; cada argumento informado substitui o da última pesquisa.
        /// </summary>
        public void Refresh(Int32? page = null, String query = null, DateTime? initialDate = null, DateTime? finalDate = null)
        {
            // Null means "keep the last value", so a filter can't be cleared through this method.
            // For example, Refresh(page: 2) keeps the previous query and dates.
            if (page != null) _model.Page = page;
            if (query != null) _model.SearchQuery = query;
            if (initialDate != null) _model.SearchInitialDate = initialDate;
            if (finalDate != null) _model.SearchFinalDate = finalDate;

            // With no stored page, the first fetch asks for page 0. Missing dates widen to
            // DateTime.MinValue and DateTime.MaxValue, so an unset bound filters nothing.
            var currentPage = _model.Page ?? 0;
            var pagesCount = 0;
            var items = _model.SelectByPage(ref currentPage, ref pagesCount, _model.SearchQuery,
                _model.SearchInitialDate ?? DateTime.MinValue, _model.SearchFinalDate ?? DateTime.MaxValue);
            // The model clamps the page, so the stored page follows it.
            _model.Page = currentPage;

            _view.ShowOperations(items, currentPage, pagesCount, _model.SearchQuery);
            // The list has just been replaced, so any previous selection is dropped and the send
            // button hidden.
            ChangeSelectedItem(null);
        }

        /// <summary>
        /// Mudar o item selecionado
        /// </summary>
        public void ChangeSelectedItem(TimelineItem opItem)
        {
            _model.SelectedItem = opItem;

            // The send button belongs to inventories; it is enabled for those not sent yet.
            var inventoryItem = opItem as TimelineInventoryItem;
            if (inventoryItem != null)
            {
                _view.ShowSendInventoryButton();
                // The check is an exact, case-sensitive match on the type text.
                if (inventoryItem.TypeText == "Enviado")
                    _view.DisableSendInventory();
                else
                    _view.EnableSendInventory();
            }
            else
            {
                _view.HideSendInventoryButton();
            }
        }

        public void InsertOperation()
        {
            // The list is reloaded whatever the dialog's outcome.
            _view.ShowInsertOperation();
            Refresh();
        }

        /// <summary>
        /// Editar o item selecionado; a lista é atualizada quando o usuário confirma.
        /// </summary>
        public void EditOperation()
        {
            var edited = false;
            var operationItem = _model.SelectedItem as TimelineOperationItem;
            var inventoryItem = _model.SelectedItem as TimelineInventoryItem;

            // Items of neither type leave edited false, so nothing happens. Inventory rows need a
            // Date, because .Value throws on null.
            if (operationItem != null)
                edited = _view.ShowEditOperation(operationItem);
            else if (inventoryItem != null)
                edited = _view.ShowEditInventory(inventoryItem.Date.Value);

            if (edited)
                Refresh();
        }

        /// <summary>
        /// Visualizar o item selecionado, sem alterações.
        /// </summary>
        public void ViewOperation()
        {
            var operationItem = _model.SelectedItem as TimelineOperationItem;
            var inventoryItem = _model.SelectedItem as TimelineInventoryItem;

            // Viewing changes nothing, so no Refresh follows.
            if (operationItem != null)
                _view.ShowViewOperation(operationItem);
            else if (inventoryItem != null)
                _view.ShowViewInventory(inventoryItem.Date.Value);
        }

        /// <summary>
        /// Excluir a operação selecionada, devolvendo o estoque; a exclusão que deixaria um lote
        /// negativo é recusada com a mensagem dela.
        /// </summary>
        public void DeleteOperation()
        {
            var operationItem = _model.SelectedItem as TimelineOperationItem;
            // Checks run in order: selection and CanRemove, then permission, then the confirmation
            // prompt. Adjustments stop at CanRemove.
            if (operationItem == null || !operationItem.CanRemove)
                return;

            if (!Permissions.VerifyPermissionChangeData())
                return;

            if (MessageBox.Show("Deseja excluir a operação selecionada?", Application.ProductName, MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.No)
                return;

            try
            {
                var queue = new TransactionQueue();
                var countEngine = new StockCountEngine(queue);

                // CreateDelete and Execute both run inside the try, so a kind with no delete class
                // surfaces as an error message.
                CreateDelete(operationItem.Operation, queue, countEngine).Execute(operationItem);
                // The counts are committed in the same transaction, after the delete's rows.
                queue.Enqueue(countEngine.CommitCounts);

                WaitThread.Action(queue.Execute);
            }
            catch (Exception ex)
            {
                _view.ShowError(ex.Message);
            }

            // Runs after success and after an error alike, so the list is reloaded whether or not
            // the delete went through.
            Refresh();
        }

        private static OperationDeleteBase CreateDelete(TimelineOperations operation, TransactionQueue queue, StockCountEngine countEngine)
        {
            // Only the four kinds with a delete class are mapped. Adjust or any other value throws
            // ArgumentOutOfRangeException.
            switch (operation)
            {
                case TimelineOperations.Purchase:
                    return new PurchaseDelete(queue, countEngine);
                case TimelineOperations.Sell:
                    return new SellDelete(queue, countEngine);
                case TimelineOperations.Transfer:
                    return new TransferDelete(queue, countEngine);
                case TimelineOperations.Lost:
                    return new LostDelete(queue, countEngine);
            }
            throw new ArgumentOutOfRangeException("operation");
        }

        public void InsertInventory()
        {
            // A new inventory always opens on today's date, and the list reloads afterwards
            // regardless of the dialog's result.
            _view.ShowInsertInventory(DateTime.Today);
            Refresh();
        }

        /// <summary>
        /// Enviar o inventário selecionado; a lista é atualizada quando o envio termina.
        /// </summary>
        public void SendInventory()
        {
            var inventoryItem = _model.SelectedItem as TimelineInventoryItem;
            if (inventoryItem == null)
                return;

            // Disabling first keeps the button from starting a second export for the same
            // selection. A later Refresh recomputes its state through ChangeSelectedItem.
            _view.DisableSendInventory();
            // Requires the inventory row to carry both Date and InventoryId. The completion
            // callback goes through UiThreadService, because Refresh updates view controls, and
            // the results passed to it are not used.
            new DependencyHolder<IInventoryFeature>().Dependency.StartExportInventory(inventoryItem.Date.Value,
                inventoryItem.InventoryId.Value, false, results => new UiThreadService().Action(() => Refresh()));
        }
    }
}
