/*
 * Sends an inventory of controlled products to ANVISA on a thread-pool worker while driving a view
 * through login, quantity confirmation and result display. Both public entry points queue the same
 * workflow. The workflow shows the view, asks for login, exports, synchronizes SNGPC and reports
 * success, and turns any exception into a view message plus results.Exception. The export checks
 * for pending messages and the date, and builds an InventoryPack either from a given inventory's
 * manufacture groups or from a date. It then stores the date, asks for confirmation and sends. A
 * newly created inventory is deleted if any of that fails; after a send it is confirmed, the
 * TopMessage saved and an inventory operation recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Anvisa;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Inventory;
using Caldazo.Psicotropicos.Lib.Sngpc2.Common;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory.Chemistry;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory.Medicine;
using IoC.Attributes;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Exceptions;
using Caldazo.Psicotropicos.Lib.Domain.Exceptions;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Features.InventoryHelpers
{
    public class ExportInventoryProcess : InventoryProcessBase
    {
        public const int DAYS_TO_EXPIRE_AFTER_MOVIMENTATION_DATE = 3;

        [Inject]
        private IAnvisaService _anvisaService;

        [Inject]
        private IExportInventoryView _exportInventoryView;

        [Inject]
        private ISngpcSyncService _sngpcSyncService;

        public ExportInventoryProcess()
        {
            // Fills the [Inject] fields of this instance; every method here depends on them, so
            // this has to run before anything else.
            IoC.I.Solve(this, true, false);
        }

        /// <summary>
        /// Returns at once. A null inventory id tells the workflow to build a new inventory from
        /// the date.
        /// </summary>
        public void StartExportInventory(DateTime inventoryDate, bool ignoreSngpcStatus = false, Action<ExportInventoryResults> action = null)
        {
            var internalInvDate = inventoryDate;
            ThreadPool.QueueUserWorkItem(o =>
                                             {
                                                 var results = new ExportInventoryResults();

                                                 // The workflow catches every exception itself and
                                                 // records it in results, so failures do not escape
                                                 // the pool thread.
                                                 ExportInventoryWorkFlow(internalInvDate, null, ignoreSngpcStatus, results);

                                                 // The callback runs on the pool thread whether the
                                                 // export succeeded or not; callers tell the outcome
                                                 // apart through results.Success and
                                                 // results.Exception.
                                                 if (action != null)
                                                     action(results);
                                             });
        }

        /// <summary>
        /// Passing an id re-sends an inventory already stored. That record is updated rather than
        /// created, and it is not deleted if sending fails.
        /// </summary>
        public void StartExportInventory(DateTime inventoryDate, long inventoryId, bool ignoreSngpcStatus = false, Action<ExportInventoryResults> action = null)
        {
            var internalInvDate = inventoryDate;
            var internalInvId = inventoryId;

            ThreadPool.QueueUserWorkItem(o =>
                                                       {
                                                           var results = new ExportInventoryResults();

                                                           ExportInventoryWorkFlow(internalInvDate, internalInvId, ignoreSngpcStatus, results);

                                                           if (action != null)
                                                               action(results);
                                                       });
        }

        private void ExportInventoryWorkFlow(DateTime inventoryDate, long? inventoryId, bool ignoreSngpcStatus, ExportInventoryResults results)
        {
            try
            {
                _exportInventoryView.Show();

                _exportInventoryView.WriteMessageLine("Iniciando processo de envio de inventário para a ANVISA...");

                // A declined login becomes a validation error, so the view shows it through
                // ShowValidationError rather than as a system error.
                if (!_exportInventoryView.AskForAnvisaLogin())
                    throw new InventoryServiceValidationException("Envio de inventário cancelado pelo usuário.");

                ExportProcess(inventoryDate, inventoryId, results);

                // Synchronization and the success message are reached only when ExportProcess
                // returns without throwing.
                _sngpcSyncService.Synchronize();

                _exportInventoryView.ShowSuccess();

                // Only the success path closes the view; on any error it stays open showing the
                // message.
                _exportInventoryView.Close();
            }
            catch (InventoryServiceValidationException ex)
            {
                // Catch clauses are tried in order, so the validation type is matched first, then
                // the service type, then anything else as a system error.
                _exportInventoryView.ShowValidationError(ex.Message);
                results.Exception = ex;
            }
            catch (InventoryServiceException ex)
            {
                _exportInventoryView.ShowError(ex.Message);
                results.Exception = ex;
            }
            catch (Exception ex)
            {
                _exportInventoryView.ShowError("Erro de sistema:\r\n" + ex.Message);
                results.Exception = ex;
            }
        }

        private void ExportProcess(DateTime inventoryDate, long? inventoryId, ExportInventoryResults results)
        {
            // Both checks run before any database write, so a failure here leaves nothing to roll
            // back.
            ValidateMessagePending();

            ValidateExportInventoryDate(inventoryDate);

            var pack = new InventoryPack();

            // Stays -1 until one of the fill methods assigns it through the ref parameter.
            long calculatedInventoryId = -1;

            /* Não cria inventário no banco de dados se a transmissão for de um inventário já existente */
            bool isExistingInventory = inventoryId != null;

            try
            {
                if (isExistingInventory)
                {
                    // The cast cannot fail because isExistingInventory guarantees a value.
                    calculatedInventoryId = (long)inventoryId;

                    /* atualiza data */
                    var inv = new Inventory(calculatedInventoryId);
                    // The existing row gets the new date before its manufacture groups are read
                    // into the pack.
                    inv.InventoryDate = inventoryDate;
                    inv.Update();

                    FillInventoryPackFromExistingInventory(inventoryDate, pack, ref calculatedInventoryId);
                }
                else
                {
                    FillInventoryPackFromDate(inventoryDate, pack, ref calculatedInventoryId);
                }

                // Built for both paths from the id the fill step left behind, and written again so
                // results.Inventory carries the date.
                results.Inventory = new Inventory(calculatedInventoryId);
                results.Inventory.InventoryDate = inventoryDate;
                results.Inventory.Update();

                var email = CurrentConfig.AnvisaEmail;
                var senha = CurrentConfig.AnvisaPassword;

                _exportInventoryView.WriteMessageLine("Confirmando quantidades...");
                // A cancel here throws, so it passes through the catch below, where a newly
                // created inventory is removed.
                if (!_exportInventoryView.AskForInventoryConfirmation(calculatedInventoryId))
                    throw new ExportInventoryCanceledByUserException();

                _exportInventoryView.WriteMessageLine("");
                _exportInventoryView.WriteMessageLine("Enviando inventário para a ANVISA...");

                // Uses the ANVISA credentials from the current configuration; the returned
                // TopMessage is kept in results for saving later.
                TopMessage top = _anvisaService.SendInventory(pack, email, senha);

                results.TopMessage = top;
                results.Success = true;
            }
            catch
            {
                // Only inventories created in this run are deleted; an existing one keeps its
                // record and its updated date.
                if (!isExistingInventory)
                    RemoveInventory(calculatedInventoryId);

                // A bare throw rethrows the same exception with its stack for the workflow's
                // handlers.
                throw;
            }

            // These steps lie outside the rollback, so a failure from here on leaves the sent
            // inventory in place.
            _exportInventoryView.WriteMessageLine("Calculando novas quantidades...");

            ConfirmInventory(results.Inventory);

            // Skipped when the service returned no message; CreateInventoryOperation still
            // receives the null.
            if(results.TopMessage != null)
                results.TopMessage.InsertOrUpdate();

            CreateInventoryOperation(results.Inventory, results.TopMessage);
        }

        private void ValidateMessagePending()
        {
            // Any pending movement or inventory transmission blocks a new send.
            if (TopMessage.HasPending())
                throw new InventoryServiceValidationException(
                    "Não é possível enviar o inventário.\r\nJá existe um envio de movimentações ou de inventário em andamento.\r\nVerifique na tela de Transmissão.");
        }

        /// <summary>
        /// Repeats until finalization succeeds. An InventoryFinalizationException shows the error
        /// and retries, and a cancelled finalization code throws out of the method. An inventory
        /// already finalized returns false after a message.
        /// </summary>
        private bool FinalizeInventoryOnSngpc()
        {
            try
            {
                while (true)
                {
                    try
                    {
                        _exportInventoryView.WriteMessageLine("Recuperando dados para a finalização do inventário...");
                        var finalizationInfo = CaldazoService.GetInventoryFinalizationInfo();

                        if (!_exportInventoryView.AskForFinalizationCode(finalizationInfo))
                            throw new ExportInventoryCanceledByUserException();

                        CaldazoService.FinalizeInventory(finalizationInfo);

                        return true;
                    }
                    catch (InventoryFinalizationException e)
                    {
                        _exportInventoryView.ShowInnerProcessError(e.Message);
                    }
                }
            }
            catch (InventoryAlreadyFinalizedException)
            {
                _exportInventoryView.WriteMessageLine("Inventário já está finalizado!");
            }

            return false;
        }

        private void FillInventoryPackFromExistingInventory(DateTime inventoryDate, InventoryPack pack,
                                                            ref long inventoryId)
        {
            // Reads the manufacture-group rows linked to the inventory. The ref id is only read
            // here, so it stays as the caller set it.
            var list = ManufactureGroup.GetAllManufactureGroupsByInventory(inventoryId);

            // PRODUCT_TYPE 0 rows become medicines and 1 rows chemistries; rows with any other
            // type are left out of the pack.
            var medicines = list.Where(x => x["PRODUCT_TYPE"].To<short>() == 0);
            var chemistries = list.Where(x => x["PRODUCT_TYPE"].To<short>() == 1);

            // Only rows with PRODUCT_ACTIVE equal to 1 are kept. The query is lazy and runs when
            // ToArray is called below.
            IEnumerable<InventoryMedicine> meds = (from x in medicines
                                                   where x["PRODUCT_ACTIVE"].To<short>() == 1
                                                   select new InventoryMedicine
                                                              {
                                                                  // A nested initializer without new sets members on
                                                                  // the Item object the constructor already made, so
                                                                  // Item must be non-null there.
                                                                  Item =
                                                                      {
                                                                          Therapeutic = (TherapeuticUse?)x["PRODUCT_CLASS"].To<short>(),
                                                                          RegMs = x["REGISTER_MS"].To<string>().NumbersOnly(),
                                                                          ManufactureGroupNumber = x["NUMBER"].To<string>().Trim(),
                                                                          Count = x["TOTAL"].To<int>(),
                                                                          MedicineMeasureUnit = (MedicineMeasureUnit?)x["MEDICINE_MEASURE_TYPE"].To<short>()
                                                                      }
                                                              });

            IEnumerable<InventoryChemistry> chems = (from x in chemistries
                                                     where x["PRODUCT_ACTIVE"].To<short>() == 1
                                                     select new InventoryChemistry
                                                                {
                                                                    // Chemistry counts are read as decimal, while
                                                                    // medicine counts are read as int.
                                                                    Item =
                                                                        {
                                                                            Therapeutic = (TherapeuticUse)x["PRODUCT_CLASS"].To<short>(),
                                                                            Dcb = x["CODE_DCB"].To<string>().NumbersOnly(),
                                                                            ManGroupNumber = x["NUMBER"].To<string>(),
                                                                            SupplierCnpj = x["SUPPLIER_CNPJ"].To<string>().NumbersOnly(),
                                                                            Count = x["TOTAL"].To<decimal>(),
                                                                            ChemistryMeasureUnit = (ChemistryMeasureUnit)x["MEASURE_TYPE"].To<short>()
                                                                        }
                                                                });

            pack.Body.Medicines.Items = meds.ToArray();
            pack.Body.Chemistries.Items = chems.ToArray();
            // CNPJ and CPF are reduced to digits. The header date drops the time of day, so a
            // value taken at 14:30 is sent as midnight of that day.
            pack.Header.Cnpj = CurrentConfig.Cnpj.NumbersOnly();
            pack.Header.Cpf = CurrentConfig.Cpf.NumbersOnly();
            pack.Header.Date = inventoryDate.Date;
        }

        /// <summary>
        /// Throws InvalidSngpcStatusException for association, manager password or authorization
        /// states, allows ModuleEnabled and DataLockedDueLossOfRegularity, and rejects any other
        /// value with ArgumentOutOfRangeException.
        /// </summary>
        private void ValidateSngpcState()
        {
            var status = _sngpcSyncService.SyncInfo.Status;

            switch (status)
            {
                case SngpcStatus.AssociationNeeded:
                    throw new InvalidSngpcStatusException(status);
                case SngpcStatus.ManagerPasswordDataRequest:
                    throw new InvalidSngpcStatusException(status);
                case SngpcStatus.AuthorizationNeeded:
                    throw new InvalidSngpcStatusException(status);
                case SngpcStatus.ModuleEnabled:
                    break;
                case SngpcStatus.DataLockedDueLossOfRegularity:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void RemoveInventory(long inventoryId)
        {
            // Link rows are deleted before the inventory row they reference. Each delete holds the
            // shared database lock on its own, so other work can run between the two.
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("DELETE FROM REL_INVENTORY_MANUFACTURE_GROUP WHERE INVENTORY_ID = ?",
                                              inventoryId);
            }
            lock (DatabaseLock.SYNC_ROOT)
            {
                DataObjectRow.ExecuteNonQuery("DELETE FROM INVENTORY WHERE ID = ?", inventoryId);
            }
        }
    }
}
