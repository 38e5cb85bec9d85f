/*
 * Runs the interactive finalization of the inventory at ANVISA and tells the caller whether it
 * ended in a finalized state. The view stays in a wait state for the whole run. Inside it, the
 * code checks that no transmission is pending and asks for the ANVISA login. It then fetches the
 * finalization info, lets the user confirm it with a code, finalizes with that info and
 * resynchronizes the SNGPC status.
 */
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.DataObjects;
using Caldazo.Psicotropicos.Lib.Domain.Exceptions;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Exceptions;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Features.Inventory;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Features.InventoryHelpers
{
    public class FinalizeInventoryProcess
    {
        [Inject]
        private IFinalizeInventoryView _view;

        [Inject]
        private ICaldazoService _caldazoService;

        [Inject]
        private ISngpcSyncService _sngpcSyncService;

        public FinalizeInventoryProcess()
        {
            I.Solve(this);
        }

        /// <summary>
        /// Returns true when finalization completes or the service reports it was already
        /// finalized. Cancellation and validation failures show a message and return false, and any
        /// other exception propagates after EndWait.
        /// </summary>
        public bool FinalizeInventory()
        {
            bool shouldBackupAfter = false;

            try
            {
                _view.StartWait();

                // Only InventoryFinalizationException repeats the loop: its error is shown and the
                // whole sequence restarts, including the pending check and a new login prompt.
                while (true)
                {
                    try
                    {
                        // Checked first so no login prompt appears while another movimentations or
                        // inventory send is still pending.
                        if (TopMessage.HasPending())
                            throw new InventoryServiceValidationException("Não é possível finalizar o inventário.\r\nExiste um envio de movimentações ou de inventário em andamento.\r\nVerifique na tela de Transmissão.");

                        if (!_view.AskForAnvisaLogin())
                            throw new InventoryServiceValidationException("Finalização de inventário cancelada pelo usuário.");

                        _view.SetText("Verificando Inventário na ANVISA...\r\n(este processo pode levar vários minutos)");
                        var info = _caldazoService.GetInventoryFinalizationInfo();

                        _view.SetText("Aguardando Usuário...");
                        var result = _view.AskForFinalizationCode(info);
                        if (!result)
                            throw new CanceledByUserException();

                        _view.SetText("Finalizando Inventário na ANVISA...");
                        // The info passed here is the same object fetched above and shown to the
                        // user for the finalization code.
                        _caldazoService.FinalizeInventory(info);

                        _sngpcSyncService.SynchronizeStatus();

                        shouldBackupAfter = true;

                        break;
                    }
                    catch (CanceledByUserException exc)
                    {
                        _view.ShowMessage(exc.Message);
                        break;
                    }
                    catch (InventoryServiceValidationException exc)
                    {
                        _view.ShowMessage(exc.Message);
                        break;
                    }
                    catch (InventoryFinalizationException exc)
                    {
                        _view.ShowError(exc.Message);
                    }
                }

                return shouldBackupAfter;
            }
            catch (InventoryAlreadyFinalizedException)
            {
                // Caught outside the retry loop, so it ends the process from any step and counts
                // as success.
                _view.ShowMessage("Seu inventário já está finalizado na ANVISA.");
                return true;
            }
            finally
            {
                _view.EndWait();
            }
        }
    }
}
