/*
 * Presenter between the confirmation view and the model. RefreshList loads the groups, matches
 * each pending import ticket to the group that holds its line, and fills the view. TryApplyChanges
 * commits each group still marked Import in its own transaction and stops at the first failure,
 * selecting that group and showing its error. Groups already written are set to Ignore, so a retry
 * carries on from the failed group.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services.SngpcImport;
using Caldazo.Psicotropicos.Lib.Utils.IoC;
using Caldazo.Sngpc.App.Dialogs.Import.Adapters;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Lost;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Purchase;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Sell;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Transfer;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Base;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Models;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;

namespace Caldazo.Sngpc.App.Dialogs.Import
{
    /// <summary>
    /// Applies the groups of the pending import: each group's models fill the cards of its entry
    /// screen and its operation's commit writes them, its buffered lines marked imported in the same
    /// transaction, so that a written group is not written again.
    /// </summary>
    class ImportConfirmationPresenter : IImportConfirmationPresenter
    {
        private readonly IImportConfirmationView _view;
        private readonly IImportConfirmationModel _model;
        private MovimentationGroupAdapter[] _groups = new MovimentationGroupAdapter[0];
        /// <summary>
        /// Pending tickets keyed by the adapter whose lines include the ticket's line, rebuilt in
        /// RefreshList from the current _groups.
        /// </summary>
        private ILookup<MovimentationGroupAdapter, ImportMovimentationTicket> _tickets;

        public ImportConfirmationPresenter(IImportConfirmationView view, IImportConfirmationModel model)
        {
            _view = view;
            _model = model;
        }

        public void RefreshList()
        {
            _groups = _model.GetMovimentationGroups().ToArray();
            // This must come after _groups is assigned, because the matching reads _groups.
            _tickets = GroupTickets();
            _view.RefreshMovimentationList(_groups);

            if (_groups.Any())
                _view.SelectGroup(_groups.First());
            else
                _view.ShowEmptyGroup();
        }

        public void SelectMovimentation(MovimentationGroupAdapter selMovGroupAdapter)
        {
            if (selMovGroupAdapter == null)
                _view.ShowEmptyGroup();
            else
                _view.ShowGroup(selMovGroupAdapter);
        }

        public bool TryApplyChanges()
        {
            // Only groups still in the Import state are written, in list order.
            foreach (var group in _groups.Where(x => x.State == MovimentationStates.Import))
            {
                try
                {
                    Commit(group.InteractionModels.ToArray(), _tickets[group]);
                    // Written: a second Importar passes it by.
                    group.State = MovimentationStates.Ignore;
                }
                catch (Exception ex)
                {
                    _view.SelectGroup(group);
                    _view.ShowCommitError(group.Text + "\r\n\r\n" + ex.Message);
                    return false;
                }
            }

            // Once every group is written, any tickets still pending, including those that matched
            // no group, are set to Imported one at a time.
            foreach (var ticket in ImportMovimentationTicket.SelectPending())
            {
                ticket.Status = ImportMovimentationTicket.TicketStatus.Imported;
                ticket.Update();
            }

            return true;
        }

        /// <summary>
        /// The pending tickets by the group that holds their line (each ticket holds one). Read with
        /// the groups, as their lines were: a line's dates are read in the thread's culture.
        /// </summary>
        private ILookup<MovimentationGroupAdapter, ImportMovimentationTicket> GroupTickets()
        {
            // The collector parses each ticket's stored text as though it were a file holding one
            // line.
            var collector = new DependencyHolder<IImportCollectorService>().Dependency;
            return ImportMovimentationTicket.SelectPending().ToLookup(ticket =>
            {
                using (var stream = new MemoryStream(Encoding.UTF8.GetBytes(ticket.Text)))
                {
                    // Single throws unless the text yields exactly one line.
                    var line = collector.Collect(new Stream[] { stream }).Single();
                    // A ticket belongs to the first group that holds a line of the same runtime
                    // type whose public property values all equal the parsed line's. With no match
                    // the key is null, so no commit receives that ticket.
                    return _groups.FirstOrDefault(group => group.ImportLines.Any(x => x.GetType() == line.GetType() &&
                        x.GetType().GetProperties().All(p => Equals(p.GetValue(x, null), p.GetValue(line, null)))));
                }
            });
        }

        /// <summary>
        /// Writes one group. It fills in missing product and batch ids, picks the entry and commit
        /// for the operation the models describe, and queues the commit, the stock counts and the
        /// ticket updates into one transaction queue that runs at the end. A register such as
        /// 1.2345.6789 is searched both as written and as 123456789.
        /// </summary>
        private static void Commit(object[] models, IEnumerable<ImportMovimentationTicket> tickets)
        {
            // The products are the ones registered with the line's MS register.
            foreach (var product in models.OfType<ProductModel>().Where(x => x.ProductId == null))
                product.ProductId = DataObjectRow.ExecuteScalar("SELECT FIRST 1 ID FROM PRODUCT WHERE REGISTER_MS IN (?, ?)",
                    product.MedicineRegMs, Regex.Replace(product.MedicineRegMs ?? string.Empty, "[^0-9]", string.Empty)).To<long?>();

            // The outputs take from the batch of that number (a purchase makes its batches itself).
            if (!models.OfType<PurchaseModel>().Any())
                foreach (var product in models.OfType<ProductModel>().Where(x => x.ManGroupId == null))
                    product.ManGroupId = DataObjectRow.ExecuteScalar("SELECT FIRST 1 ID FROM MANUFACTURE_GROUP WHERE PRODUCT_ID = ? AND UPPER(NUMBER) = ?",
                        product.ProductId, (product.ManGroupNumber ?? string.Empty).Trim().ToUpper()).To<long?>();

            IEnumerable<InteractionItem> items;
            Func<TransactionQueue, StockCountEngine, OperationCommitBase> commit;

            // The first matching model type decides the operation: purchase, then sale, then
            // transfer, and anything else is handled as a loss.
            if (models.OfType<PurchaseModel>().Any())
            {
                items = PurchaseEntry.CreateItems(models);
                commit = (queue, engine) => new PurchaseCommit(queue, engine);
            }
            else if (models.OfType<SellModel>().Any())
            {
                items = SellEntry.CreateItems(models);
                commit = (queue, engine) => new SellCommit(queue, engine);
            }
            else if (models.OfType<TransferModel>().Any())
            {
                items = TransferEntry.CreateItems(models);
                commit = (queue, engine) => new TransferCommit(queue, engine);
            }
            else
            {
                items = LostEntry.CreateItems(models);
                commit = (queue, engine) => new LostCommit(queue, engine);
            }

            // Items load their data before the commit executes them.
            foreach (var item in items)
                item.Load();

            var transactionQueue = new TransactionQueue();
            // The stock engine shares the queue, so its count updates join the same transaction.
            var stockCountEngine = new StockCountEngine(transactionQueue);

            commit(transactionQueue, stockCountEngine).Execute(items);
            // The counts are queued after the commit's own work and the ticket updates after the
            // counts, so all of them run in the single Execute below.
            transactionQueue.Enqueue(stockCountEngine.CommitCounts);
            foreach (var ticket in tickets)
                transactionQueue.Enqueue(transaction => transaction.ExecuteNonQuery("UPDATE IMPORT_MOVIMENTATION_TICKET SET TICKET_STATUS = ? WHERE ID = ?",
                    (int)ImportMovimentationTicket.TicketStatus.Imported, ticket.Id));
            // Nothing is written before this call. An exception here reaches TryApplyChanges,
            // which leaves the group in the Import state.
            transactionQueue.Execute();
        }
    }
}
