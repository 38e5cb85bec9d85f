/*
 * Builds the inventory pack for a given date, serializes it to XML through the ANVISA service and
 * writes it to a chosen file while the view shows progress. The date and file name are fixed at
 * construction, so each instance exports one date to one file.
 */
using System;
using System.IO;
using IoC;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Features.InventoryHelpers
{
    public class SaveInventoryProcess : InventoryProcessBase
    {
        private readonly string _filename;
        private readonly DateTime _inventoryDate;

        [Inject]
        private IAnvisaService _anvisaService;

        [Inject]
        private ISaveInventoryView _exportInventoryView;

        /// <summary>
        /// A null filename is rejected here, before anything else runs; an empty or invalid path
        /// fails only when written, inside Execute.
        /// </summary>
        public SaveInventoryProcess(DateTime inventoryDate, string filename)
        {
            if (filename == null)
                throw new ArgumentNullException(nameof(filename));

            I.Solve(this, true, false);
            _inventoryDate = inventoryDate;
            _filename = filename;
        }
        /// <summary>
        /// Any exception from validation, building, serializing or writing ends as an error message
        /// in the view. The progress window is always closed, and the conclusion appears only when
        /// the file was written.
        /// </summary>
        public void Execute()
        {
            var hasSaved = false;

            try
            {
                _exportInventoryView.ShowProgress();

                //valida
                ValidateExportInventoryDate(_inventoryDate);

                //gera a mensagem
                var inventoryPack = new InventoryPack();
                var startTopId = -1L;
                FillInventoryPackFromDate(_inventoryDate, inventoryPack, ref startTopId);

                //serializa
                var xml = _anvisaService.Serialize<InventoryPack>(inventoryPack);

                //salva
                SaveXmlFile(xml);

                //sucesso
                hasSaved = true;
            }
            catch (Exception exc)
            {
                _exportInventoryView.ShowError(exc.Message);
            }
            finally
            {
                _exportInventoryView.CloseProgress();

                if (hasSaved)
                    _exportInventoryView.ShowConclusion();
            }
        }

        private void SaveXmlFile(string xml)
        {
            // File.CreateText writes UTF-8 and overwrites an existing file of the same name.
            using (StreamWriter writer = File.CreateText(_filename))
            {
                writer.Write(xml);
            }
        }
    }
}
