/*
 * Shared base for inventory import and export processes. It exposes three injected services
 * through read-only properties and adds static helpers that confirm an inventory and record its
 * operation. FillInventoryPackFromDate reads the stock of each manufacture group at a date, saves
 * it as an unconfirmed exported Inventory, and then fills an SNGPC InventoryPack with the active
 * medicines (type 0) and chemistries (type 1), plus the configured CNPJ and CPF.
 * ValidateExportInventoryDate throws for today's date or for a date before the sync service's
 * first valid date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Caldazo.Psicotropicos.Lib.DataObjects;
using IoC.Attributes;
using Caldazo.Psicotropicos.Lib.Domain.Interfaces.Services;
using Bridevan.Biblioteca.DatabaseLib.DataObject;
using static Caldazo.Psicotropicos.Lib.Utils.Constants;
using Caldazo.Psicotropicos.Lib.Domain.Implementations.Services.Exceptions;

namespace Caldazo.Psicotropicos.Lib.Domain.Implementations.Features.InventoryHelpers
{
    public abstract class InventoryProcessBase
    {
        /// <summary>
        /// None of these fields is assigned in this class. Derived classes reach them only through
        /// the properties below.
        /// </summary>
        [Inject]
        private ICurrentConfig _currentConfig;

        [Inject]
        private ICaldazoService _caldazoService;

        [Inject]
        private ISngpcSyncService _sngpcSyncService;

        protected ICurrentConfig CurrentConfig
        {
            get
            {
                return _currentConfig;
            }
        }

        protected internal ICaldazoService CaldazoService
        {
            get
            {
                return _caldazoService;
            }
        }

        protected internal ISngpcSyncService SngpcSyncService
        {
            get
            {
                return _sngpcSyncService;
            }
        }

        /// <summary>
        /// Works on every inventory, not just this one: all are confirmed, nulls and the consolidated
        /// ones dated after this one removed, same-date duplicates merged, then movements and stock
        /// are recalculated.
        /// </summary>
        public static void ConfirmInventory(Inventory inventory)
        {
            // Saved before the global steps below, so those steps run with this inventory already
            // stored as confirmed.
            inventory.Confirmed = 1;
            inventory.Update();

            Inventory.ConfirmAllInventories();
            ManufactureGroup.ResetCache();
            ManufactureGroup.UpdateStockByInventory(inventory.Id, 3);
            // Cleanup receives this inventory's date, not its Id.
            Inventory.Cleanup(inventory.InventoryDate);

            Lib.Utils.DataMovimentationUtils.AdjustmentMovimentationsBetweenInventories();
            Lib.Utils.DataMovimentationUtils.RecalcStock();

            Operation.FixInventoryWithoutOperations();
        }

        /// <summary>
        /// Reuses the inventory's existing operation when there is one, so repeated calls update a
        /// single row instead of adding rows.
        /// </summary>
        protected static void CreateInventoryOperation(Inventory inventory, TopMessage topMessage = null)
        {
            var op = inventory.GetOperation();
            if (op == null)
            {
                op = new Operation();
            }
            op.OperationDate = inventory.InventoryDate;
            op.InventoryId = inventory.Id;

            // Without a topMessage, TopMessageId keeps the existing operation's value.
            if (topMessage != null)
                op.TopMessageId = topMessage.Id;

            op.Op = 5; // Alteração do estoque por inventário
            op.InsertOrUpdate();
        }

        /// <summary>
        /// inventoryId is passed by ref so the caller receives the Id of the exported inventory
        /// created here.
        /// </summary>
        protected void FillInventoryPackFromDate(DateTime inventoryDate, Sngpc2.Inventory.InventoryPack pack, ref long inventoryId)
        {
            var rows = ManufactureGroup.GetAllManufactureGroupsStockByDate(inventoryDate, true);

            // The exported inventory stores rows for every product type and active flag, while the
            // pack below gets only active rows of types 0 and 1.
            inventoryId = CreateExportedInventory(inventoryDate, rows);

            // Rows of any other type, and inactive products, are left out of the pack.
            var medicineRows = rows
                .Where(x => x["PRODUCT_TYPE"].To<short>() == 0 && x["PRODUCT_ACTIVE"].To<short>() == 1);

            var chemistryRows = rows
                .Where(x => x["PRODUCT_TYPE"].To<short>() == 1 && x["PRODUCT_ACTIVE"].To<short>() == 1);

            // Medicine totals are converted to int. RegMs keeps only its digits, and the lot
            // number is trimmed.
            var medicines = medicineRows
                .Select(x => new Sngpc2.Inventory.Medicine.InventoryMedicine
                {
                    Item =
                        {
                            Therapeutic = (Sngpc2.Common.TherapeuticUse)x["PRODUCT_CLASS"].To<short>(),
                            RegMs = x["REGISTER_MS"].To<string>().NumbersOnly(),
                            ManufactureGroupNumber = x["NUMBER"].To<string>().Trim(),
                            Count = x["TOTAL"].To<int>(),
                            MedicineMeasureUnit = (Sngpc2.Common.MedicineMeasureUnit)x["MEDICINE_MEASURE_TYPE"].To<short>()
                        }
                });

            // Chemistry totals stay decimal. The DCB and the supplier CNPJ keep only their digits,
            // but the lot number is not trimmed.
            var chemistries = chemistryRows
                .Select(x => new Sngpc2.Inventory.Chemistry.InventoryChemistry
                {
                    Item =
                        {
                            Therapeutic = (Sngpc2.Common.TherapeuticUse)x["PRODUCT_CLASS"].To<short>(),
                            Dcb = x["CODE_DCB"].To<string>().NumbersOnly(),
                            ManGroupNumber = x["NUMBER"].To<string>(),
                            SupplierCnpj = x["SUPPLIER_CNPJ"].To<string>().NumbersOnly(),
                            Count = x["TOTAL"].To<decimal>(),
                            ChemistryMeasureUnit = (Sngpc2.Common.ChemistryMeasureUnit)x["MEASURE_TYPE"].To<short>()
                        }
                });

            // ToArray runs both lazy queries here, filling the pack items.
            pack.Body.Medicines.Items = medicines.ToArray();
            pack.Body.Chemistries.Items = chemistries.ToArray();

            pack.Header.Cnpj = _currentConfig.Cnpj.NumbersOnly();
            pack.Header.Cpf = _currentConfig.Cpf.NumbersOnly();
            // The header date drops the time of day, while the exported Inventory row keeps
            // inventoryDate exactly as given.
            pack.Header.Date = inventoryDate.Date;
        }

        private static long CreateExportedInventory(DateTime inventoryDate, IEnumerable<DataObjectRow> rows)
        {
            var inventory = new Inventory();
            inventory.InventoryDate = inventoryDate;
            inventory.InventoryType = InventoryTypes.InventoryExported;
            inventory.Confirmed = 0;
            inventory.Insert();

            // ToArray builds every relation row before any Insert runs. A row that fails
            // conversion therefore stops the process before any relation row is written, although
            // the inventory row already exists.
            rows.Select(x =>
                            {
                                var type = x["PRODUCT_TYPE"].To<short>();
                                var invMg = new RelInventoryManufactureGroup();
                                invMg.InventoryId = inventory.Id;
                                invMg.ManufactureGroupId = x["ID"].To<long>();
                                invMg.ProductClass = x["PRODUCT_CLASS"].To<short>();
                                invMg.ProductLength = x["TOTAL"].To<decimal>();

                                // A null SUPPLIER_ID is stored as 0.
                                invMg.SupplierId = x["SUPPLIER_ID"].To<long?>() ?? 0;

                                // Type 0 takes MEDICINE_MEASURE_TYPE and type 1 takes
                                // MEASURE_TYPE. Any other type leaves MeasureType unset.
                                switch (type)
                                {
                                    case 0:
                                        {
                                            invMg.MeasureType = x["MEDICINE_MEASURE_TYPE"].To<short>();
                                        }
                                        break;
                                    case 1:
                                        {
                                            invMg.MeasureType = x["MEASURE_TYPE"].To<short>();
                                        }
                                        break;
                                }

                                return invMg;
                            })
                            .ToArray()
                            .ForEach(x => x.Insert());

            return inventory.Id;
        }

        /// <summary>
        /// Signals an invalid date by throwing rather than by returning a value.
        /// </summary>
        protected void ValidateExportInventoryDate(DateTime inventoryDate)
        {
            // Não será possível efetuar inventário na data de hoje,
            // pois isso acarretará em bloqueio no sistema.
            if (inventoryDate.Date == DateTime.Now.Date)
            {
                throw new CantSendInventoryOnFinalizationDateException();
            }

            // Não poderá enviar inventário para uma data muito antiga.
            var syncFirstValidDate = SngpcSyncService.GetFirstValidDate();
            // Compared with its time of day included, whereas the check for today compares dates
            // only.
            if (inventoryDate < syncFirstValidDate)
            {
                throw new InvalidDateToSendInventoryException(inventoryDate, syncFirstValidDate);
            }
        }
    }
}
