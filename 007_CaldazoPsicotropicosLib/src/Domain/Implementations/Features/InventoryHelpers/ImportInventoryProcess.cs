/*
 * Imports the pharmacy inventory held by the SNGPC service into the local database on a
 * thread-pool thread, reporting each stage to a progress view. StartImportInventory queues the
 * workflow, which asks for the ANVISA login and then runs ImportProcess: synchronize, fetch the
 * InventoryPack, fill missing medicine units, register unknown products by RegMs, write an
 * imported Inventory with its manufacture-group rows, confirm it and record its operation.
 * Failures are caught in the workflow, shown on the view and stored in resultsModel.Exception
 * rather than rethrown. The view field and the base-class services are marked [Inject] and are
 * never assigned in these classes, but they are used without null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using Caldazo.Psicotropicos.Lib.Sngpc2.Inventory;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Views.Services;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Exceptions;
using Caldazo.Psicotropicos.Lib.Diagnostics;
using Caldazo.Psicotropicos.Lib.Domain.Models.Services.Caldazo;
using Caldazo.Psicotropicos.Lib.Domain.Models.Features.Inventory;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Features.InventoryHelpers
{
    public class ImportInventoryProcess : InventoryProcessBase
    {
        [Inject]
        private readonly IImportInventoryView _importInventoryView;

        public ImportInventoryProcess()
        {
            IoC.I.Solve(this, true);
        }

        /// <summary>
        /// Returns at once. The workflow and then action both run on a thread-pool thread, so
        /// action is not called on the caller's thread.
        /// </summary>
        public void StartImportInventory(Action<ImportInventoryResultsModel> action)
        {
            ThreadPool.QueueUserWorkItem(o =>
            {
                // A new model is made for each run, and Success is set true only at the very end
                // of ImportProcess.
                var resultsModel = new ImportInventoryResultsModel();
                ImportInventoryWorkFlow(resultsModel);

                // A null action is allowed: the import still runs, and its results are simply
                // discarded.
                if (action != null)
                    action(resultsModel);

            });
        }

        /// <summary>
        /// On success the view is shown, then closed. On any failure it stays open with the
        /// validation or error message on it.
        /// </summary>
        private void ImportInventoryWorkFlow(ImportInventoryResultsModel resultsModel)
        {
            try
            {
                _importInventoryView.Show();
                _importInventoryView.WriteLine("Iniciando importação do inventário da ANVISA...");
                _importInventoryView.WriteLine();

                // A declined login is thrown as a validation exception so it is caught by the
                // first clause and shown as a validation message, not as an error.
                if (!_importInventoryView.AskForAnvisaLogin())
                {
                    throw new InventoryServiceValidationException("Importação de inventário cancelada.");
                }

                ImportProcess(resultsModel);
                _importInventoryView.ShowSuccess();
                _importInventoryView.Close();
            }
            catch (InventoryServiceValidationException exception)
            {
                _importInventoryView.ShowValidationError(exception.Message);
                resultsModel.Exception = exception;
            }
            catch (InventoryServiceException exception)
            {
                _importInventoryView.ShowError(exception.Message);
                resultsModel.Exception = exception;
            }
            catch (Exception exception)
            {
                // The InvalidOperationException thrown for a null pack, an unknown product or an
                // unknown DCB is caught here and shown with this system-error prefix.
                _importInventoryView.ShowError("Erro de sistema:\r\n" + exception.Message);
                resultsModel.Exception = exception;
            }
        }

        /// <summary>
        /// The step order is required. Units must be filled and products registered before
        /// CreateInventoryByPack reads MedicineMeasureUnit.Value and looks products up by RegMs.
        /// </summary>
        private void ImportProcess(ImportInventoryResultsModel resultsModel)
        {
            _importInventoryView.WriteLine("Recuperando dados do SNGPC...");
            _importInventoryView.WriteLine("(Este processo pode demorar alguns minutos)");

            SngpcSyncService.Synchronize();

            // O inventário que o SNGPC tem da drogaria, buscado pela caldazo.
            InventoryPack pack = CaldazoService.GetInventory();

            // A missing pack aborts before any inventory row is written.
            if (pack == null)
            {
                throw new InvalidOperationException("pack não pode ser nulo");
            }

            _importInventoryView.WriteLine();
            _importInventoryView.WriteLine("Importando dados dos medicamentos...");
            // Must run before CreateMedicineInventoryItems, which reads MedicineMeasureUnit.Value
            // and would throw on a null unit.
            InventoryPackPostProcessing(pack);
            // Registers products for RegMs values not yet stored, and may end the import if the
            // user refuses a RegMs that was not found.
            MedicinePostProcessing(pack);

            _importInventoryView.WriteLine();
            _importInventoryView.WriteLine("Importando dados dos insumos...");
            ChemistryPostProcessing(pack);

            _importInventoryView.WriteLine("Importando quantidades...");
            var inventory = CreateInventoryByPack(pack);

            _importInventoryView.WriteLine();
            _importInventoryView.WriteLine("Confirmando Inventário...");
            _importInventoryView.WriteLine("(Este processo pode demorar alguns minutos)");
            // Needs the Id and InventoryDate of the inventory inserted by CreateInventoryByPack.
            ConfirmInventory(inventory);

            _importInventoryView.WriteLine();
            _importInventoryView.WriteLine("Importação Finalizada!");

            // The results are filled before CreateInventoryOperation, so if that call throws, the
            // model holds Inventory, Success true and the Exception together.
            resultsModel.Inventory = inventory;
            resultsModel.Success = true;

            // No TopMessage is passed, so an existing operation keeps its TopMessageId.
            CreateInventoryOperation(resultsModel.Inventory);
        }

        private void InventoryPackPostProcessing(InventoryPack pack)
        {
            // Certificando que os itens dos medicamentos são todos produtos.
            // Pois a Anvisa tem um erro de cadastro, tratando todos eles
            // como produtos isentos.
            if (pack.Body.Medicines.Items != null)
            {
                // Only null units are replaced with Boxes. Items that already carry a unit keep
                // it.
                pack.Body.Medicines.Items
                    .Where(x => x.Item.MedicineMeasureUnit == null)
                    .ForEach(x => x.Item.MedicineMeasureUnit = Sngpc2.Common.MedicineMeasureUnit.Boxes);
            }
        }

        private DataObjects.Inventory CreateInventoryByPack(InventoryPack pack)
        {
            DataObjects.Inventory inventory = new DataObjects.Inventory();
            // Header.Date.Value throws if the pack has no date, and in that case nothing has been
            // inserted yet.
            inventory.InventoryDate = pack.Header.Date.Value;
            inventory.InventoryType = Lib.Utils.Constants.InventoryTypes.InventoryImported;
            // Inserted first so that inventory.Id exists for the relation rows created below.
            inventory.Insert();

            // A null item array counts as empty, so a pack with only medicines or only chemistries
            // still imports.
            var chemistries = pack.Body.Chemistries.Items ?? Enumerable.Empty<Sngpc2.Inventory.Chemistry.InventoryChemistry>();
            CreateChemistryInventoryItems(chemistries, inventory);

            var medicines = pack.Body.Medicines.Items ?? Enumerable.Empty<Sngpc2.Inventory.Medicine.InventoryMedicine>(); ;
            CreateMedicineInventoryItems(medicines, inventory);

            return inventory;
        }

        private void CreateMedicineInventoryItems(IEnumerable<Sngpc2.Inventory.Medicine.InventoryMedicine> medicines, DataObjects.Inventory inventory)
        {
            foreach (Sngpc2.Inventory.Medicine.InventoryMedicine medicine in medicines)
            {
                // Uses the same ToRegMsFormat form that MedicinePostProcessing passed to
                // FindAndUpdateMedicine. A RegMs that could not be registered there and that the
                // user let through makes this lookup return null, and the import stops.
                var product = DataObjects.Product.SelectByRegisterMs(medicine.Item.RegMs.ToRegMsFormat());

                if (product == null)
                {
                    throw new InvalidOperationException("Product não pode ser nulo");
                }

                DataObjects.RelInventoryManufactureGroup invManufactureGroup = new DataObjects.RelInventoryManufactureGroup();
                invManufactureGroup.InventoryId = inventory.Id;

                // Reuses the group matching this lot number and product, or inserts a new one.
                var manufactureGroup = CreateManufactureGroup(medicine.Item.ManufactureGroupNumber, product.Id);

                invManufactureGroup.ManufactureGroupId = manufactureGroup.Id;
                // Relies on InventoryPackPostProcessing having replaced every null unit with
                // Boxes.
                invManufactureGroup.MeasureType = (Int32)medicine.Item.MedicineMeasureUnit.Value;
                // If the pack gives no therapeutic use, the product's stored ProductClass is used;
                // otherwise the enum's integer value is used.
                if (medicine.Item.Therapeutic == null)
                {
                    invManufactureGroup.ProductClass = product.ProductClass;
                }
                else
                {
                    invManufactureGroup.ProductClass = (Int32)medicine.Item.Therapeutic.Value;
                }
				// The inventory quantity is stored only on this relation row; the group row itself
				// keeps no count here.
				invManufactureGroup.ProductLength = medicine.Item.Count;

                invManufactureGroup.Insert();
            }
        }

        /// <summary>
        /// Finds or inserts the chemistry group for the triple (lot number, product, supplier). The
        /// same lot number from two suppliers therefore gives two groups.
        /// </summary>
        private DataObjects.ManufactureGroupChemistry CreateManufactureGroupChemistry(
            DataObjects.Product product,
            DataObjects.Supplier supplier,
            Sngpc2.Inventory.Chemistry.InventoryChemistry chemistry)
        {
            var manufactureGroupChemistry = DataObjects.ManufactureGroupChemistry.SelectFromNumberProductSupplier(
                chemistry.Item.ManGroupNumber,
                product.Id,
                supplier.Id);

            if (manufactureGroupChemistry == null)
            {
                // A new group starts with both length fields at 0. An existing group keeps its
                // MeasureType even if the pack reports a different unit.
                manufactureGroupChemistry = new DataObjects.ManufactureGroupChemistry
                                                {
                                                    ProductId = product.Id,
                                                    SupplierID = supplier.Id,
                                                    Number = chemistry.Item.ManGroupNumber,
                                                    MeasureType = (Int32)chemistry.Item.ChemistryMeasureUnit,
                                                    ProductLength = 0,
                                                    ProductPrescriptionLength = 0
                                                };
                manufactureGroupChemistry.Insert();
            }

            return manufactureGroupChemistry;
        }

        private DataObjects.ManufactureGroup CreateManufactureGroup(string number, long productId)
        {
            // Matched on lot number and product only, with no supplier in the key, unlike
            // chemistry groups.
            var manufactureGroup = DataObjects.ManufactureGroup.SelectByNumberAndProduct(number, productId);

            if (manufactureGroup == null)
            {
                manufactureGroup = new DataObjects.ManufactureGroup();
                manufactureGroup.Number = number;
                manufactureGroup.ProductId = productId;
                manufactureGroup.Insert();
            }

            return manufactureGroup;
        }

        private DataObjects.Supplier CreateSupplier(string cnpj)
        {
            // The CNPJ is formatted before both the lookup and the insert, so stored and searched
            // values share one format.
            cnpj = cnpj.ToCnpjFormat();

            // If several suppliers share the formatted CNPJ, the first one returned is used.
            var supplier = DataObjects.Supplier
                .SelectByCnpj(cnpj)
                .FirstOrDefault();

            if (supplier == null)
            {
                supplier = new DataObjects.Supplier();
                supplier.CNPJ = cnpj;
                // A supplier unknown locally gets a generated name that contains its formatted
                // CNPJ.
                supplier.Name = string.Format("Fornecedor do CNPJ '{0}'", cnpj);
                supplier.Insert();
            }

            return supplier;
        }

        private void CreateChemistryInventoryItems(
            IEnumerable<Sngpc2.Inventory.Chemistry.InventoryChemistry> chemistries,
            DataObjects.Inventory inventory)
        {
            foreach (var chemistry in chemistries)
            {
                // Unlike medicines, chemistries have no registration step: an unknown DCB aborts
                // the whole import, and the DCB is named in the message.
                var product = DataObjects.Product.SelectByCodeDCB(chemistry.Item.Dcb);
                if (product == null)
                {
                    throw new InvalidOperationException(string.Format(
                        "Não foi encontrado o insumo para DCB '{0}' cadastrado no sistema.", chemistry.Item.Dcb));
                }

                var invManufactureGroup = new DataObjects.RelInventoryManufactureGroup { InventoryId = inventory.Id };

                // The supplier is resolved first because its Id is part of the chemistry group
                // lookup key.
                var supplier = CreateSupplier(chemistry.Item.SupplierCnpj);

                var manufactureGroupChemistry = CreateManufactureGroupChemistry(product, supplier, chemistry);
                // This relation column receives a ManufactureGroupChemistry Id here, while for
                // medicines it receives a ManufactureGroup Id.
                invManufactureGroup.ManufactureGroupId = manufactureGroupChemistry.Id;

                invManufactureGroup.SupplierId = supplier.Id;
                invManufactureGroup.MeasureType = (Int32)chemistry.Item.ChemistryMeasureUnit;
                // Cast directly, without the fallback to the product's class that medicines use.
                invManufactureGroup.ProductClass = (Int32)chemistry.Item.Therapeutic;
				invManufactureGroup.ProductLength = chemistry.Item.Count;
				
                invManufactureGroup.Insert();
            }
        }

        /// <summary>
        /// Returns true if the RegMs already has a product or one was inserted now, and false only
        /// when CaldazoService finds nothing. An existing product is left unchanged.
        /// </summary>
        private bool FindAndUpdateMedicine(string regMs, string therapeuticTransport)
        {
            if (!DataObjects.Product.HasRegisterMs(regMs))
            {
                // The remote lookup happens only for RegMs values absent from the local product
                // table.
                ProductInfo product = CaldazoService.FindProduct(regMs);
                if (product == null)
                {
                    _importInventoryView.WriteLine(
                        string.Format("Registro MS {0} não encontrado na busca!", regMs));
                    return false;
                }

                DataObjects.Product prod = new DataObjects.Product();

                // The manufacturer is matched by exact name and inserted if absent, so the product
                // always gets a valid ManufactureId.
                DataObjects.Manufacture mfa = DataObjects.Manufacture.SelectByName(product.ManufactureName);

                if (mfa == null)
                {
                    mfa = new DataObjects.Manufacture();
                    mfa.Name = product.ManufactureName;
                    mfa.Insert();
                }

                // A transport of "1" maps to class 1 and "2" maps to class 0. Any other value
                // leaves ProductClass at whatever a new Product holds.
                switch (therapeuticTransport)
                {
                    case "1":
                        prod.ProductClass = 1;
                        break;
                    case "2":
                        prod.ProductClass = 0;
                        break;
                }

                prod.List = product.List;
                if (prod.ProductClass == 1)
                {
                    // Class 1 products always get List 585, overriding the list returned by the
                    // lookup.
                    prod.List = 585;
                }

                prod.Name = product.Name;

                prod.Status = 1;
                prod.ProductType = product.ProductType;
                prod.RegisterMS = product.MsRegister;
                prod.BarCode = product.BarCode;
                prod.CodeDCB = product.Dcb;
                prod.ManufactureId = mfa.Id;

                // Applied after the name is assigned, and only to the name; the other text fields
                // are stored as returned.
                prod.Name = ConvertUnicode(prod.Name);
                prod.Insert();

                _importInventoryView.WriteLine("Registro MS " + regMs + " encontrado");
                _importInventoryView.WriteLine("> " + product.Name);
            }
            return true;
        }

        /// <summary>
        /// Encodes the text as ISO-8859-1, converts those bytes to UTF-8 and decodes them as UTF-8.
        /// For example, "é" becomes byte E9, then C3 A9, then "é" again. Characters that Latin-1
        /// cannot hold become '?' in the first step. Despite their names, utfBytes holds the
        /// Latin-1 bytes and isoBytes the UTF-8 ones.
        /// </summary>
        private string ConvertUnicode(string input)
        {
            Encoding iso = Encoding.GetEncoding("iso-8859-1");
            Encoding utf8 = Encoding.UTF8;
            byte[] utfBytes = iso.GetBytes(input);
            byte[] isoBytes = Encoding.Convert(iso, utf8, utfBytes);
            string msg = utf8.GetString(isoBytes);
            return msg;
        }

        private void MedicinePostProcessing(InventoryPack pack)
        {
            if (pack.Body.Medicines.Items == null)
                return;

            // Deduplicates by formatted RegMs and keeps the TherapeuticTransport of the first
            // item. For example, three lots of one RegMs cause a single lookup.
            var anvisaMedicines = pack.Body.Medicines.Items
                .Select(x => new { RegMs = x.Item.RegMs.ToRegMsFormat(), Th = x.Item.TherapeuticTransport })
                .GroupBy(x => x.RegMs)
                .Select(x => x.First())
                .ToArray();

            // Montando array com medicines que não foram encontrados 
            // na busca do Registro MS.
            var medicinesNotFound = anvisaMedicines
                .Where(x => !FindAndUpdateMedicine(x.RegMs, x.Th))
                .Select(x => x.RegMs)
                .ToArray();

            // ToArray has already run every lookup and insert, so the user is asked about missing
            // RegMs values only after all found ones are registered.
            foreach (var regMsNotFound in medicinesNotFound)
            {
                // Asks about each missing RegMs in turn. The first refusal throws, and the
                // workflow's catch handles it; accepting every one lets the import continue.
                if (!_importInventoryView.AskForRegMsNotFound(regMsNotFound))
                    throw new ImportInventoryCanceledByUserException();
            }
        }

        private void ChemistryPostProcessing(InventoryPack pack)
        {
        }
    }
}
