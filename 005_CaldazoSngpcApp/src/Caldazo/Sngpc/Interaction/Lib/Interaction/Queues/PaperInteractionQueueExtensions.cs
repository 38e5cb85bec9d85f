/*
 * Runs the items of a PaperInteractionQueue as one commit on a wait thread, then shows the outcome
 * to the user and turns known failures into UI actions. The caller's func builds the commit
 * against a new TransactionQueue and StockCountEngine. Count confirmation is queued after that
 * work, and both run in one Execute call. An error raised inside the worker is stored, rethrown
 * after it returns, and routed to the catch clauses: a product approval dialog, selecting and
 * editing the failing item, or a warning box. A temporary stock count found on the queue is
 * cleared only after a successful execute.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Sngpc.App.Domain.Implementation.Services;
using Caldazo.Sngpc.App.Messages;
using Caldazo.Sngpc.App.Sections.Inputs2.Entries.Shared;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Exceptions;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Transaction;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.CountEngine;
using Caldazo.Sngpc.App.Sections.Inputs2.Extensions.Ui;
using Caldazo.Sngpc.App.Security;
using Caldazo.Sngpc.App.Utils;
using Caldazo.Sngpc.Interaction.Lib.Interaction.Items;
using FirebirdSql.Data.FirebirdClient;
using IoC;
using IoC.Attributes;
using Caldazo.Sngpc.App.Sections.Inputs2.Operations.Commits.Base;

namespace Caldazo.Sngpc.Interaction.Lib.Interaction.Queues
{
    public static class PaperInteractionQueueExtensions
    {
        public static bool ExecuteCommit(this PaperInteractionQueue interactionQueue,
            Func<TransactionQueue, StockCountEngine, OperationCommitBase> func)
        {
            // Declara objetos globais.
            TemporaryStockCount tempStockCount = null;

            try
            {
                // Pega o objeto da contagem temporária para confirmar quando o lançamento for bem-sucedido.
                tempStockCount = ((dynamic) interactionQueue).TemporaryStockCount;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
            }

            try
            {
                // Declara objetos globais.
                Exception exception = null;

                // Catches every exception itself and stores it in exception instead of letting it
                // escape the worker. The int result is only there to fit Func and is not used.
                var commitAction = new Func<IEnumerable<InteractionItem>, int>(items =>
                {
                    Stream serializationStream = null;
                    var uiThreadService = new UiThreadService();

                    try
                    {
                        // Duplicate models are removed only for the serialized copy; func still
                        // receives the full item list.
                        var interactions = items.Cast<DynamicInteractionItem>().Select(x => x.GetModel())
                            .Distinct().ToArray();

                        serializationStream = new MemoryStream();

                        // The serialized copy of the input is attached to the error message if the
                        // commit fails, so the failed data can be inspected.
                        interactions.Serialize(serializationStream);

                        // Declara objetos globais.
                        var transactionQueue = new TransactionQueue();
                        var stockCountEngine = new StockCountEngine(transactionQueue);

                        func(transactionQueue, stockCountEngine).Execute(items);

                        // Adiciona a confirmação das contagens se aplicável.
                        transactionQueue.Enqueue(stockCountEngine.CommitCounts);

                        // Runs all queued work in order, with CommitCounts last because it was
                        // enqueued after whatever func added.
                        transactionQueue.Execute();

                        if (tempStockCount != null)
                            tempStockCount.Clear();
                    }
                    catch (Exception ex)
                    {
                        // The message with the serialized data appears only if the stream was
                        // already created, meaning the items had been cast and deduplicated. The
                        // message is shown through the UI thread service. The same exception is
                        // still stored and later reported by a catch clause below.
                        if (serializationStream != null)
                            uiThreadService.Action(() =>
                            {
                                MessageProvider.Instance.ShowMessage(
                                    MessageIcon.Error,
                                    $"Erro em um lançamento:\r\n\r\n{ex.Message}",
                                    serializationStream,
                                    MessageProvider.MessageStreamTypes.RegistryInput);
                            });

                        exception = ex;
                    }
                    finally
                    {
                        // Promove a liberação de memória.
                        GC.Collect();
                        GC.WaitForPendingFinalizers();
                    }

                    return 0;
                });

                // Verifica se o usuário tem permissão de fazer alterações nos dados.
                if (!Permissions.VerifyPermissionChangeData())
                    return false;

                WaitThread.Action(() => { commitAction(interactionQueue.Items.ToArray()); });

                // Rethrows the error stored by commitAction so the catch clauses below handle
                // failures from the worker. This relies on commitAction having finished by the
                // time WaitThread.Action returns.
                if (exception != null)
                    throw exception;

                MessageBox.Show(@"Cadastro concluído com sucesso.", Application.ProductName,
                    MessageBoxButtons.OK, MessageBoxIcon.Information);

                // Limpa os controles.
                interactionQueue.ResetItems();

                // Only this path returns true; every handled failure falls through to return
                // false.
                return true;
            }
            catch (ProductsNotApprovedException exception)
            {
                using (var dialog = new DlgProductApproval())
                {
                    dialog.ShowDialog(exception.NotApprovedProducts);
                }
            }
            catch (ItemValidationException exception)
            {
                // Seleciona o item com inconformidade.
                interactionQueue.SelectedIndex =
                    interactionQueue.Items.Where(x => !x.IsDeleted && interactionQueue.IsItemVisible(x)).ToArray()
                        .IndexOf(exception.Item);

                // Entra em modo de edição do item.
                interactionQueue.Edit();

                // Shown after the failing item has been selected and put into edit mode. Its index
                // is counted only among items that are not deleted and are visible in the queue.
                MessageBox.Show(exception.Message, Application.ProductName, MessageBoxButtons.OK,
                    MessageBoxIcon.Warning);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }

            return false;
        }

        public static void ClearControlData(this PaperInteractionQueue interactionQueue)
        {
            // ResetItems runs only if the user answers Yes.
            if (MessageBox.Show(@"Deseja limpar os dados deste lançamento?", Application.ProductName,
                    MessageBoxButtons.YesNo,
                    MessageBoxIcon.Question) == DialogResult.Yes)
                interactionQueue.ResetItems();
        }

        /// <summary>
        /// Resolves IUiThreadService through I.Solve when constructed, which fills the injected
        /// field exposed by Service.
        /// </summary>
        private class UiThreadServiceDependencyHolder
        {
            [Inject] private IUiThreadService _service;

            public UiThreadServiceDependencyHolder() => I.Solve(this);

            public IUiThreadService Service => _service;
        }
    }
}
